/*
 * Backs a window that links names pasted into two boxes, one per line, where line i of
 * Client_Kingdee pairs with line i of Client_Pay. For each pair, Save looks the Kingdee name up in
 * T_item, looks the Pay-side entry up, and inserts a linking row into T_ACCOUNT_KINGDEE. OperType
 * picks the mode: "Cost" matches service providers across three schemas through SaveCost, while
 * any other value matches T_ACCOUNT rows by name or by a "#ID" prefix. The lookups run on a
 * BackgroundWorker while a LoadingWindow is shown. Each pair's outcome is appended to error and
 * success text that is shown when the worker completes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using W.Client.Utils;
using W.Client.Views.Common;
using W.Client.Utils.DBUtils;
using W.Core;
using Oracle.ManagedDataAccess.Client;

namespace W.Client.Views.JD
{
    internal class JDPageMatchWindowViewModel : NotificationObject
    {
        public DelegateCommand LoadedCommand { set; get; }
        public DelegateCommand<TabControl> SaveCommand { set; get; }
        public DelegateCommand UnLoadedCommand { set; get; }
        public DelegateCommand RefreshCommand { set; get; }
        public DelegateCommand QueryCommand { set; get; }
        public DelegateCommand RowDoubleClickCommand { set; get; }    

        public Action<string> SearchAction { set; get; }
        public DelegateCommand<string> MenuCommand { get; set; }

        string BaseSql;
        string BaseSqlOrder;

        string _operType { set; get; }
        /// <summary>
        /// Selects the matching mode. "Cost" sends Save to SaveCost and makes Load set the supplier
        /// title, and "Income" only changes the title. Both Load and Save call Equals on this
        /// value, so it must be set before either runs or a NullReferenceException is thrown.
        /// </summary>
        public string OperType
        {
            get { return _operType; }
            set
            {
                _operType = value;
                this.RaisePropertyChanged("OperType");
            }
        }

        string _client_Kingdee { set; get; }
        /// <summary>
        /// Kingdee item names, one per line; each line is compared exactly against T_item.FName.
        /// </summary>
        public string Client_Kingdee
        {
            get { return _client_Kingdee; }
            set
            {
                _client_Kingdee = value;
                this.RaisePropertyChanged("Client_Kingdee");
            }
        }
        string _client_Pay { set; get; }
        /// <summary>
        /// Pay-side names, one per line. In the non-Cost mode, a line starting with "#ID" carries
        /// an account auth id instead of a name.
        /// </summary>
        public string Client_Pay
        {
            get { return _client_Pay; }
            set
            {
                _client_Pay = value;
                this.RaisePropertyChanged("Client_Pay");
            }
        }

        string _client { set; get; }
        public string Client
        {
            get { return _client; }
            set
            {
                _client = value;
                this.RaisePropertyChanged("Client");
            }
        }

        /// <summary>
        /// This default stays as the title when OperType is neither "Cost" nor "Income".
        /// </summary>
        string _title = "手动匹配用户";
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                this.RaisePropertyChanged("Title");
            }
        }


        public JDPageMatchWindowViewModel()
        {
            SaveCommand = new DelegateCommand<TabControl>(Save);
            LoadedCommand = new DelegateCommand(Load);
        }

        /// <summary>
        /// Runs through LoadedCommand; for example, OperType "Income" switches the title to the
        /// customer-matching text.
        /// </summary>
        private void Load()
        {
            if (OperType.Equals("Cost"))
            {
                Title = "供应商匹配";
            }
            else if (OperType.Equals("Income"))
            {
                Title = "客户匹配";
            }
        }

        /// <summary>
        /// Runs the supplier matching and returns as soon as the worker starts; results appear
        /// later in RunWorkerCompleted. A pair is inserted only if the Pay name is not yet in
        /// T_ACCOUNT_KINGDEE, the Kingdee name exists in T_item, and a service provider with that
        /// name exists.
        /// </summary>
        private void SaveCost(TabControl tb)
        {
            try
            {
                // Both boxes must hold text; an empty box stops the save before any query runs.
                if (string.IsNullOrEmpty(Client_Kingdee) || string.IsNullOrEmpty(Client_Pay))
                {
                    MessageUtils.Show("请输入");
                    return;
                }


                // Splitting on CRLF, CR or LF treats all three line endings alike. A trailing
                // newline yields a final empty element, which the loop later skips.
                string[] kd = Regex.Split(Client_Kingdee, "\r\n|\r|\n", RegexOptions.IgnoreCase);
                string[] pay = Regex.Split(Client_Pay, "\r\n|\r|\n", RegexOptions.IgnoreCase);
                // Pairing is by position, so the counts must agree. For example, "A\nB\n" splits
                // into 3 elements against "X\nY" with 2, and is rejected even though the extra
                // element is empty.
                if (kd.Length != pay.Length)
                {
                    MessageUtils.Show("请确保两边数据对应");
                    return;
                }

                // Both strings are captured by the worker lambdas. DoWork appends to them on the
                // worker thread, and RunWorkerCompleted reads them only after DoWork has finished.
                string errmsg = string.Empty;
                string okmsg = string.Empty;
                // Shown on the UI thread before the worker starts and closed in
                // RunWorkerCompleted, so it stays up for the whole batch.
                LoadingWindow load = new LoadingWindow();
                load.Show();
                BackgroundWorker bgk = new BackgroundWorker();
                bgk.DoWork += (sender, e) =>
                 {
                     for (int i = 0; i < pay.Length; i++)
                     {
                         // A pair with either side blank is skipped silently and appears in
                         // neither message list.
                         if (string.IsNullOrEmpty(pay[i]) || string.IsNullOrEmpty(kd[i]))
                             continue;

                         // Quotes are doubled before being embedded, so O'Neil is sent as O''Neil.
                         // This duplicate check uses the untrimmed line, while the provider lookup
                         // below trims it.
                         var pay_rows = DataQuery.Query("select * from T_ACCOUNT_KINGDEE where name = '" + pay[i].Replace("'", "''") + "' ", DbType.RenvorioPay);

                         if (pay_rows != null && pay_rows.Rows.Count > 0)
                         {
                             errmsg += "失败:" + pay[i] + "已做匹配\r\n";
                             continue;
                         }
                         // Only the first matching T_item row is used later, even if several items
                         // share the FName.
                         var kd_rows = DataQuery.Query("select * from T_item where FName = '" + kd[i].Replace("'", "''") + "'", DbType.Kindee);

                         if (kd_rows != null && kd_rows.Rows.Count > 0)
                         {
                             // The three provider tables are unioned, and stored names have CR and
                             // LF removed before comparing with the trimmed input. A stored
                             // "Acme\r\n" therefore matches an input of " Acme ". When several
                             // providers match, the first row returned is used.
                             var rows = DataQuery.Query(string.Format(@"select * from (SELECT id, name
                                                    FROM jnettms.t_service_provider
                                                  union all
                                                  SELECT id, name
                                                    FROM jnetwlms.t_service_provider
                                                  union all
                                                  SELECT id, name
                                                    FROM jnetfba.t_service_provider
                                                  ) where replace(replace(name, chr(13),''),chr(10),'') = '{0}' ", pay[i].Trim().Replace("'", "''")), DbType.RenvorioRpt);

                             if (rows != null && rows.Rows.Count > 0)
                             {
                                 try
                                 {
                                      
                                    OracleHelper orc = new OracleHelper(DbType.RenvorioPay);
                                    // The provider ID becomes AUTH_ID unquoted, and the provider
                                    // name fills both ACCOUNT and NAME. Commas and CRLF are
                                    // removed from FNAME, and the local time is formatted to match
                                    // the to_date mask.
                                    string sql = string.Format("INSERT INTO  T_ACCOUNT_KINGDEE (AUTH_ID, ACCOUNT, NAME, FITEMID, FNUMBER , FNAME, CREATE_USER, CREATE_DATE) VALUES ({0},'{1}','{2}','{3}','{4}','{5}','服务商 - - ',to_date('{6}','yyyy-mm-dd hh24:mi:ss') )",
                                        rows.Rows[0]["ID"], rows.Rows[0]["NAME"].ToString().Replace("'", "''"), rows.Rows[0]["NAME"].ToString().Replace("'", "''"), kd_rows.Rows[0]["FITEMID"].ToString().Replace("'", "''"),
                                        kd_rows.Rows[0]["FNUMBER"].ToString().Replace("'", "''"), kd_rows.Rows[0]["FNAME"].ToString().Replace(",", "").Replace("\r\n", "").Replace("'", "''"),DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                    // The statement is logged before it runs, so a failed insert
                                    // still leaves its SQL in the log.
                                    Loger.Log(sql);
                                    orc.ExecuteNonQuery(sql);
                                     okmsg += string.Format("完成:[Pay]{0},{1}<-->[金蝶]{2},{3}\r\n", rows.Rows[0]["NAME"], rows.Rows[0]["ID"], kd_rows.Rows[0]["FName"], kd_rows.Rows[0]["FItemID"]);
                                 }
                                 catch (Exception ex)
                                 {
                                     // A failed insert is recorded with the database message, and
                                     // the loop moves on to the next pair rather than aborting the
                                     // batch.
                                     errmsg += string.Format("失败:[Pay]{0},{1}<-->[金蝶]{2},{3},{4}\r\n", rows.Rows[0]["NAME"], rows.Rows[0]["ID"], kd_rows.Rows[0]["FName"], kd_rows.Rows[0]["FItemID"], ex.Message);
                                     continue;
                                 }
                                   
                             }
                             else
                             {
                                 errmsg += "失败:" + pay[i] + " pay无此客户\r\n";
                                 continue;
                             }

                         }
                         else
                         {
                             errmsg += "失败:" + kd[i] + " 金蝶无此客户\r\n";
                             continue;
                         }


                     }

                 };
                bgk.RunWorkerCompleted += (sender, e) =>
                {
                    // If anything failed, both lists are shown together. Otherwise only the
                    // successes are shown, or the "nothing to match" text when every pair was
                    // skipped because it was blank.
                    if (errmsg != "")
                    {
                        MessageUtils.ShowText("提示", "错误列表：\r\n" + errmsg + "\r\n成功列表：\r\n" + okmsg, true);
                    }
                    else
                    {
                        MessageUtils.ShowText(okmsg == "" ? "无可匹配项!" : okmsg);
                    }
                    load.Close();
                };
                bgk.RunWorkerAsync();

            }
            catch (Exception e)
            {

                // Only exceptions from validation, the LoadingWindow or starting the worker reach
                // this block. Exceptions inside DoWork are raised on the worker and do not pass
                // through here.
                Console.WriteLine(e);
                throw;
            }

        }


        /// <summary>
        /// Handles SaveCommand. "Cost" is delegated entirely to SaveCost, and every other OperType
        /// uses the customer matching below with the same splitting, validation and reporting.
        /// </summary>
        private void Save(TabControl tb)
        {

            if (OperType.Equals("Cost"))
            {
                SaveCost(tb);
                return;
            }

            try
            {
                if (string.IsNullOrEmpty(Client_Kingdee) || string.IsNullOrEmpty(Client_Pay))
                {
                    MessageUtils.Show("请输入");
                    return;
                }


                string[] kd = Regex.Split(Client_Kingdee, "\r\n|\r|\n", RegexOptions.IgnoreCase);
                string[] pay = Regex.Split(Client_Pay, "\r\n|\r|\n", RegexOptions.IgnoreCase);
                // The same positional pairing rule applies as in SaveCost: the line counts must
                // match, trailing empty lines included.
                if (kd.Length != pay.Length)
                {
                    MessageUtils.Show("请确保两边数据对应");
                    return;
                }

                string errmsg = string.Empty;
                string okmsg = string.Empty;
                LoadingWindow load = new LoadingWindow();
                load.Show();
                BackgroundWorker bgk = new BackgroundWorker();
                bgk.DoWork += (sender, e) =>
                {
                    for (int i = 0; i < pay.Length; i++)
                    {
                        if (string.IsNullOrEmpty(pay[i]) || string.IsNullOrEmpty(kd[i]))
                            continue;

                        //#ID用户ID
                        string pay_temp = pay[i].Replace("'", "''");

                        // For example, "#ID1024" yields userid "1024". Replace removes every "#ID"
                        // in the line, so "#ID10#ID24" also becomes "1024".
                        if (pay_temp.StartsWith("#ID"))
                        {
                            var userid = pay_temp.Replace("#ID", "");
                            

                            // The duplicate check here is by auth_id instead of by name, because
                            // the line identifies the account directly.
                            var pay_rows = DataQuery.Query("select * from T_ACCOUNT_KINGDEE where auth_id = '" + userid + "' ", DbType.RenvorioPay);

                            if (pay_rows != null && pay_rows.Rows.Count > 0)
                            {
                                errmsg += "失败:ID" + userid + "已做匹配\r\n";
                                continue;
                            }
                            var kd_rows = DataQuery.Query("select * from T_item where FName = '" + kd[i].Replace("'", "''") + "'", DbType.Kindee);

                            if (kd_rows != null && kd_rows.Rows.Count > 0)
                            {
                                // Only T_ACCOUNT rows with a null PID qualify, and the first row
                                // found supplies AUTH_ID, ACCOUNT and NAME for the insert.
                                var rows = DataQuery.Query("select * from T_ACCOUNT where pid is null and auth_id = '" + userid + "' ", DbType.RenvorioPay);

                                if (rows != null && rows.Rows.Count > 0)
                                {
                                    try
                                    {
                                        OracleHelper orc = new OracleHelper(DbType.RenvorioPay);
                                        // Unlike the Cost insert, ACCOUNT and NAME come from
                                        // separate T_ACCOUNT columns, and the creator text
                                        // differs.
                                        orc.ExecuteNonQuery(string.Format("INSERT INTO  T_ACCOUNT_KINGDEE (AUTH_ID, ACCOUNT, NAME, FITEMID, FNUMBER , FNAME, CREATE_USER, CREATE_DATE) VALUES ({0},'{1}','{2}','{3}','{4}','{5}','Hand Match - - ',to_date('{6}','yyyy-mm-dd hh24:mi:ss') )",
                                            rows.Rows[0]["AUTH_ID"], rows.Rows[0]["ACCOUNT"].ToString().Replace("'", "''"), rows.Rows[0]["NAME"].ToString().Replace("'", "''"), kd_rows.Rows[0]["FITEMID"].ToString().Replace("'", "''"),
                                            kd_rows.Rows[0]["FNUMBER"].ToString().Replace("'", "''"), kd_rows.Rows[0]["FNAME"].ToString().Replace(",", "").Replace("\r\n", "").Replace("'", "''"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                                        okmsg += string.Format("完成:[Pay]{0},{1}<-->[金蝶]{2},{3}\r\n", rows.Rows[0]["NAME"], rows.Rows[0]["AUTH_ID"], kd_rows.Rows[0]["FName"], kd_rows.Rows[0]["FItemID"]);
                                    }
                                    catch (Exception ex)
                                    {
                                        errmsg += string.Format("失败:[Pay]{0},{1}<-->[金蝶]{2},{3},{4}\r\n", rows.Rows[0]["NAME"], rows.Rows[0]["AUTH_ID"], kd_rows.Rows[0]["FName"], kd_rows.Rows[0]["FItemID"],ex.Message);
                                        continue;
                                    }
                                }
                                else
                                {
                                    // No continue is needed here, because the continue after this
                                    // if/else still keeps the line out of the name path.
                                    errmsg += "失败: "+userid+" pay无此客户ID\r\n";

                                }

                            }
                            else
                            {
                                errmsg += "失败:" + kd[i] + " 金蝶无此客户\r\n";
                                continue;
                            }



                            // Every #ID line ends here whatever its outcome, so it is never also
                            // tried as a name.
                            continue;
                        }

                        // The duplicate check compares the escaped, untrimmed line against names
                        // already in T_ACCOUNT_KINGDEE.
                        var pay_rows_name = DataQuery.Query("select * from T_ACCOUNT_KINGDEE where name = '" + pay_temp + "' ", DbType.RenvorioPay);

                        if (pay_rows_name != null && pay_rows_name.Rows.Count > 0)
                        {
                            errmsg += "失败:" + pay[i] + "已做匹配\r\n";
                            continue;
                        }
                        var kd_rows_name = DataQuery.Query("select * from T_item where FName = '" + kd[i].Replace("'", "''") + "'", DbType.Kindee);

                        if (kd_rows_name != null && kd_rows_name.Rows.Count > 0)
                        {
                            // The same CR/LF stripping and input trimming as the provider lookup
                            // are applied, but only to top-level T_ACCOUNT rows with a null PID.
                            var rows = DataQuery.Query("select * from T_ACCOUNT where pid is null  and replace(replace(name,chr(13),''),chr(10),'') = '" + pay_temp.Trim() + "' ", DbType.RenvorioPay);

                            if (rows != null && rows.Rows.Count > 0)
                            {
                                try
                                {
                                    OracleHelper orc = new OracleHelper(DbType.RenvorioPay);
                                    orc.ExecuteNonQuery(string.Format("INSERT INTO  T_ACCOUNT_KINGDEE (AUTH_ID, ACCOUNT, NAME, FITEMID, FNUMBER , FNAME, CREATE_USER, CREATE_DATE) VALUES ({0},'{1}','{2}','{3}','{4}','{5}','Hand Match - - ',to_date('{6}','yyyy-mm-dd hh24:mi:ss') )",
                                    rows.Rows[0]["AUTH_ID"], rows.Rows[0]["ACCOUNT"].ToString().Replace("'", "''"), rows.Rows[0]["NAME"].ToString().Replace("'","''"), kd_rows_name.Rows[0]["FITEMID"].ToString().Replace("'", "''"),
                                    kd_rows_name.Rows[0]["FNUMBER"].ToString().Replace("'", "''"), kd_rows_name.Rows[0]["FNAME"].ToString().Replace(",", "").Replace("\r\n", "").Replace("'", "''"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                                    okmsg += string.Format("完成:[Pay]{0},{1}<-->[金蝶]{2},{3}\r\n", rows.Rows[0]["NAME"], rows.Rows[0]["AUTH_ID"], kd_rows_name.Rows[0]["FName"], kd_rows_name.Rows[0]["FItemID"]);
                                }
                                catch (Exception ex)
                                {
                                    errmsg += string.Format("失败:[Pay]{0},{1}<-->[金蝶]{2},{3},{4}\r\n", rows.Rows[0]["NAME"], rows.Rows[0]["AUTH_ID"], kd_rows_name.Rows[0]["FName"], kd_rows_name.Rows[0]["FItemID"], ex.Message);
                                    continue;
                                }

                            }
                            else
                            {
                                // This is the last step for the pair, so recording the miss is
                                // enough for the loop to move on.
                                errmsg += "失败:" + pay[i] + " pay无此客户\r\n";

                            }

                        }
                        else
                        {
                            errmsg += "失败:" + kd[i] + " 金蝶无此客户\r\n";
                        }

                    }

                };
                bgk.RunWorkerCompleted += (sender, e) =>
                {
                    // The report rules are the same as in SaveCost: errors show both lists, and an
                    // empty success list with no errors shows the "nothing to match" text.
                    if (errmsg != "")
                    {
                        MessageUtils.ShowText("提示", "错误列表：\r\n" + errmsg + "\r\n成功列表：\r\n" + okmsg, true);
                    }
                    else
                    {
                        MessageUtils.ShowText(okmsg == "" ? "无可匹配项!" : okmsg);
                    }
                    load.Close();
                };
                bgk.RunWorkerAsync();

            }
            catch (Exception e)
            {

                // Only exceptions raised before the worker starts are logged and rethrown here.
                Console.WriteLine(e);
                throw;
            }



        }
    }
}
