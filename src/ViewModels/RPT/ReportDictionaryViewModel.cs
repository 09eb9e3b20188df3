/*
 * A WPF view model for maintaining named report queries stored in T_REPORT_DICTIONARY. Query loads
 * the rows into Data. Create, Save and Delete edit that list and write changes through
 * SQLiteHelper transactions. Run executes the SQL of the current Row against the database named in
 * its DBTYPE column and puts the output in Result. Row is the DataRowView these actions read, and
 * Create moves the selection by setting SelectedIndex. Toolbar button visibility is decided once
 * at construction from the user's permissions.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using W.Client.Models;
using W.Client.Utils;
using W.Client.Utils.DBUtils;

namespace W.Client.ViewModels.RPT
{
    /// <summary>
    /// Commands bind to the public methods below, and all state lives in Data, Result, Row and
    /// SelectedIndex.
    /// </summary>
    public class ReportDictionaryViewModel : NotificationObject
    {
        #region Commands

        public DelegateCommand QueryCommand { get; private set; }
        public DelegateCommand SelectedCommand { get; private set; }
        public DelegateCommand CreateCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }
        public DelegateCommand RefreshCommand { get; private set; }
        public DelegateCommand RunCommand { get; private set; }
        #endregion
        #region Property

        List<StringEntry> _dbTypes;
        /// <summary>
        /// Options for the database-type column, built in the constructor from the DbType enum.
        /// </summary>
        public List<StringEntry> DbTypes
        {
            get { return _dbTypes; }
            set
            {
                _dbTypes = value;
                this.RaisePropertyChanged("DbTypes");
            }
        }

        int _selectedIndex;
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                this.RaisePropertyChanged("SelectedIndex");
            }
        }

        DataTable ReportDataTable { get; set; }
        DataTable ReportVariableDataTable { get; set; }


        DataTable _data;
        /// <summary>
        /// The editable list of dictionary rows. Create and Delete assume it has already been
        /// loaded by Query.
        /// </summary>
        public DataTable Data
        {
            get { return _data; }
            set
            {
                _data = value;
                this.RaisePropertyChanged("Data");
            }
        }

        DataTable _result;
        /// <summary>
        /// Output of the last Run. It is emptied whenever the selection changes or the list is
        /// reloaded.
        /// </summary>
        public DataTable Result
        {
            get { return _result; }
            set
            {
                _result = value;
                this.RaisePropertyChanged("Result");
            }
        }

        DataRowView _row;
        public DataRowView Row
        {
            get { return _row; }
            set { _row = value; this.RaisePropertyChanged("Row"); }
        }
        #endregion
        #region Constructor

        public ReportDictionaryViewModel()
        {
            // Permition already holds a MenuPermition from its field initializer, which runs
            // before the constructor body, so MenuInit can set visibilities here.
            MenuInit();
            //initialize commands
            QueryCommand = new DelegateCommand(Query);
            SelectedCommand = new DelegateCommand(Selected);
            CreateCommand = new DelegateCommand(Create);
            SaveCommand = new DelegateCommand(Save);
            DeleteCommand = new DelegateCommand(Delete);
            RefreshCommand = new DelegateCommand(Refresh);
            RunCommand = new DelegateCommand(Run);

            DbTypes = new List<StringEntry>();

            // One entry per enum member, with the member name used as both display text and stored
            // value. That name is what Save writes to DBTYPE and what Run hands to
            // DbTypeHelper.GetDbType.
            foreach (var item in Enum.GetValues(typeof(Utils.DBUtils.DbType)))
            {
                DbTypes.Add(new StringEntry { Name = item.ToString(), Value = item.ToString() });
            }
        }
        #endregion        
        #region Action
        public void Query()
        {
            if (Data != null)
            {
                Data.Rows.Clear();
            }
            if (Result != null)
            {
                // Clears output of an earlier Run so it does not stay beside the reloaded list.
                Result.Rows.Clear();
            }

            // Only ID and NAME are aliased. Lookups such as Row["SQL"] still find the lowercase
            // sql and dbtype columns because DataTable column names fall back to case-insensitive
            // matching.
            string sql = "select t.id ID,t.name NAME,t.sql,t.dbtype from t_report_dictionary t";
            // The list itself always comes from the ReportModule database, whatever DBTYPE each
            // row names.
            Data = DataQuery.Query(sql, Utils.DBUtils.DbType.ReportModule);
        }

        public void Selected()
        {
            if (Result != null)
            {
                Result.Rows.Clear();
            }
        }

        /// <summary>
        /// Any failure, such as invalid SQL or an unrecognised type, is shown in a message box
        /// instead of propagating to the UI.
        /// </summary>
        public void Run()
        {
            try
            {
                if (Row != null)
                {
                    if (Result != null)
                    {
                        Result.Rows.Clear();
                    }
                    string sql = Converter.Convert<string>(Row["SQL"]);
                    var dbType = DbTypeHelper.GetDbType(Converter.Convert<string>(Row["DBTYPE"]));
                    // An empty SQL text leaves Result cleared rather than running anything.
                    if (!string.IsNullOrEmpty(sql))
                    {
                        Result = DataQuery.Query(sql, dbType);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' literal; for example, O'Brien
        /// becomes O''Brien. A null result is formatted by string.Format as an empty string, so it
        /// is stored as ''.
        /// </summary>
        static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// A row whose ID is empty is one added by Create and not yet stored, so it takes the
        /// insert branch. Any other row is updated in place.
        /// </summary>
        public void Save()
        {
            if (Row == null)
            {
                MessageBox.Show(Language.Get("Lang.PleaseSelectedOne"));
                return;
            }
            var model = new { id = Converter.Convert<int?>(Row["ID"]), name = Converter.Convert<string>(Row["NAME"]), sql = Converter.Convert<string>(Row["SQL"]), dbTpe = Converter.Convert<string>(Row["DBTYPE"]) };
            if (String.IsNullOrEmpty(model.name))
            {
                MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Name"));
                return;
            }
            String jsonText = JsonConvert.SerializeObject(model);
            // The name check above comes first, so neither branch writes a row without a name.
            if (!model.id.HasValue)
            {
                if (true)
                {
                    // The new id is one above the current maximum, or 1 on an empty table because
                    // IFNULL turns the missing max into 0. For example, ids 3 and 7 give 8. This
                    // read and the insert below are separate calls.
                    int id = Converter.Convert<int>(SQLiteHelper.SQLite.QueryDictionary("select IFNULL(max(id),0)+1 ID from T_REPORT_DICTIONARY ")["ID"]);


                    List<string> sqls = new List<string>();
                    // For id 8 and name Sales this yields 8,'Sales','…', '…', with the text values
                    // quoted and escaped.
                    string strArgs = string.Format("{0},'{1}','{2}', '{3}'", id, EscapeSql(model.name), EscapeSql(model.sql), EscapeSql(model.dbTpe));
                    sqls.Add(string.Format("insert into T_REPORT_DICTIONARY (ID,  NAME,   SQL , DBTYPE ) values({0});", strArgs));
                    var result = SQLiteHelper.SQLite.TransactionExec(sqls);
                    if (result._Result)
                    {
                        MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                        try
                        {
                            // Writing the id back makes the next Save take the update branch and
                            // lets Delete remove the stored row. If writing back fails, the list
                            // is reloaded instead.
                            Row.Row["ID"] = id;
                            Row.Row["NAME"] = model.name;
                            Row.Row["SQL"] = model.sql;
                            Row.Row["DBTYPE"] = model.dbTpe;
                        }
                        catch (Exception)
                        {
                            Query();
                        }
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result._ErrorCode);
                    }
                }
            }
            else
            {
                {
                    List<string> sqls = new List<string>();

                    // The id is an int, so it is placed unquoted.
                    sqls.Add(string.Format(@"update T_REPORT_DICTIONARY set name ='{0}',sql = '{1}',dbtype = '{2}'  where id = {3}", EscapeSql(model.name), EscapeSql(model.sql), EscapeSql(model.dbTpe), model.id));

                    var result = SQLiteHelper.SQLite.TransactionExec(sqls);
                    if (result._Result)
                    {
                        MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                        try
                        {
                            Row.Row["ID"] = model.id;
                            Row.Row["NAME"] = model.name;
                            Row.Row["SQL"] = model.sql;
                            Row.Row["DBTYPE"] = model.dbTpe;
                        }
                        catch (Exception)
                        {
                            Query();
                        }
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result._ErrorCode);
                    }
                }
            }
        }

        /// <summary>
        /// The new row has no ID, which marks it as unsaved for Save and Delete. It is inserted at
        /// the top, and SelectedIndex 0 moves the selection onto it.
        /// </summary>
        public void Create()
        {

            DataRow newRow = Data.NewRow();
            newRow["NAME"] = Language.Get("Lang.NewItem");

            Data.Rows.InsertAt(newRow, 0);
            SelectedIndex = 0;
        }

        /// <summary>
        /// Rows without an ID exist only in Data, so they are dropped without confirmation or a
        /// database call. Stored rows need OK in the dialog and are removed by id.
        /// </summary>
        public void Delete()
        {
            if (Row == null)
            {
                return;
            }
            int? id = Converter.Convert<int?>(Row["ID"]);
            if (!id.HasValue)
            {
                Data.Rows.Remove(Row.Row);
                return;
            }
            var result = MessageBox.Show(Language.Get("Lang.Tips.ConfirmDelete"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.OK)
            {
                {
                    List<string> sqls = new List<string>();
                    sqls.Add($"delete from T_REPORT_DICTIONARY where id = {id}");
                    var execSubResult = SQLiteHelper.SQLite.TransactionExec(sqls);
                    if (execSubResult._Result)
                    {
                        MessageBox.Show(Language.Get("Lang.DeleteSuccess"));
                        // Reloading after a successful delete makes the list match the table
                        // again.
                        Query();
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + execSubResult._ErrorCode);
                    }

                }
            }
        }

        public void Refresh()
        {
            Query();
        }


        #endregion

        #region 权限
        public MenuPermition Permition
        {
            get { return _permition; }
            set { _permition = value; this.RaisePropertyChanged("Permition"); }
        }

        /// <summary>
        /// The backing property starts with a MenuPermition instance, so Permition is non-null when
        /// MenuInit runs.
        /// </summary>
        MenuPermition _permition { get; set; } = new MenuPermition();
        /// <summary>
        /// Each granted permission switches one button from its default Collapsed to Visible.
        /// Nothing here hides a button again.
        /// </summary>
        void MenuInit()
        {
            if (UserPermition.HasPermition("ReportDictionaryManagementAdd"))
            {
                Permition.AddVisible = Visibility.Visible;
            }
            if (UserPermition.HasPermition("ReportDictionaryManagementDelete"))
            {
                Permition.DelVisible = Visibility.Visible;
            }
            if (UserPermition.HasPermition("ReportDictionaryManagementUpdate"))
            {
                Permition.SaveVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// Holds the visibility of the add, save and delete buttons, each Collapsed by default.
        /// Every setter raises a change notification so bound buttons update.
        /// </summary>
        public class MenuPermition : NotificationObject
        {
            Visibility _addVisibleVisibility = Visibility.Collapsed;
            public Visibility AddVisible
            {
                get { return _addVisibleVisibility; }
                set
                {
                    _addVisibleVisibility = value;
                    this.RaisePropertyChanged("AddVisible");
                }
            }

            Visibility _saveVisibleVisibility = Visibility.Collapsed;
            public Visibility SaveVisible
            {
                get { return _saveVisibleVisibility; }
                set
                {
                    _saveVisibleVisibility = value;
                    this.RaisePropertyChanged("SaveVisible");
                }
            }

            Visibility _delVisibleVisibility = Visibility.Collapsed;
            public Visibility DelVisible
            {
                get { return _delVisibleVisibility; }
                set
                {
                    _delVisibleVisibility = value;
                    this.RaisePropertyChanged("DelVisible");
                }
            }

        }
        #endregion
    }
}
