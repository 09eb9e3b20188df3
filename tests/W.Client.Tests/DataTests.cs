using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using W.Client.Utils;
using W.Client.Utils.DBUtils;
using Xunit;
using DbType = W.Client.Utils.DBUtils.DbType;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace W.Client.Tests
{
    /// <summary>
    /// Direct database jobs, on the MariaDB stand-in through the Oracle stand-in (tests/run.sh starts it).
    /// </summary>
    public class DataTests
    {
        private static void Exec(DbType dbType, string sql)
        {
            new OracleHelper(dbType).ExecuteNonQuery(sql);
        }

        [Fact]
        public void BatchWaybillQueryFindsQuotedNumbersAndZeroesMissingAmounts()
        {
            Exec(DbType.RenvorioWlms, "delete from t_sendout_order");
            Exec(DbType.RenvorioWlms, "insert into t_sendout_order (waybill_num, amount) values ('W1', 12.5)");
            Exec(DbType.RenvorioWlms, "insert into t_sendout_order (waybill_num, amount) values ('W''2', null)");
            // Quotes are doubled so that W'2 still matches. X has no row, so only two rows can
            // come back.
            string newArray = string.Join("','", new[] { "W1", "W'2", "X" }.Select(s => s.Replace("'", "''")).ToArray());

            // BatchQueryWaybillNumWindowViewModel's batch query, on the Rpt database.
            DataTable list = DataQuery.Query(@" SELECT t.ID, t.WAYBILL_NUM, nvl(t.AMOUNT, 0) AMOUNT from jnetwlms.T_SENDOUT_ORDER t
                                WHERE t.WAYBILL_NUM   in ('" + newArray + "') ", DataColumnUtils.IsSelectedDefaultFalse, DbType.RenvorioRpt);

            // Two rows, because X has no order.
            Assert.Equal(2, list.Rows.Count);
            // nvl turns the null amount of W'2 into 0.
            Assert.Equal(0m, Convert.ToDecimal(list.Select("WAYBILL_NUM = 'W''2'")[0]["AMOUNT"]));
            // IsSelectedDefaultFalse adds an IsSelected column that starts as false on every row.
            Assert.False((bool)list.Rows[0]["IsSelected"]);
        }

        [Fact]
        public void ClientMatchListsDuplicateLinksBeyondTheFirst()
        {
            Exec(DbType.RenvorioPay, "delete from t_account_kingdee");
            Exec(DbType.RenvorioPay, "insert into t_account_kingdee (auth_id, account, name, fnumber, fname) values (1, 'a1', '张三', 'K1', '张三公司')");
            Exec(DbType.RenvorioPay, "insert into t_account_kingdee (auth_id, account, name, fnumber, fname) values (1, 'a1', '张三', 'K2', '张三公司2')");
            Exec(DbType.RenvorioPay, "insert into t_account_kingdee (auth_id, account, name, fnumber, fname) values (2, 'a2', '李四', 'K3', '李四公司')");

            // ClientMatchPageViewModel's duplicate query.
            DataTable errList = DataQuery.Query($@"SELECT auth_id,name ,account,FNUMBER 金蝶ID,FName 金蝶名称
  FROM (select t.*,
               row_number() over(partition by T.Auth_Id,t.name order by T.AUTH_ID desc) rn
          from t_account_kingdee t
         )  where rn <> '1'", DataColumnUtils.IsSelectedDefaultFalse, DbType.RenvorioPay);

            // Within each (auth_id, name) partition every row after the first gets rn 2 or more.
            // 张三 under auth 1 has two links, so one row is left. 李四 has one link, so it gives
            // none. The order inside a partition is by the same auth_id, so which of K1 and K2 is
            // left over is not fixed, and only NAME is checked.
            Assert.Equal(1, errList.Rows.Count);
            Assert.Equal("张三", errList.Rows[0]["NAME"]);
        }

        [Fact]
        public void ManualMatchLinksTheKingdeeCustomerFoundByNameToThePayAccount()
        {
            Exec(DbType.Kindee, "delete from T_item");
            // The name holds a quote, so the lookup below has to double it to match.
            Exec(DbType.Kindee, "insert into T_item (FItemID, FNumber, FName) values (100, 'K7', '王五''s 公司'), (101, 'K8', '赵六公司')");
            Exec(DbType.RenvorioPay, "delete from t_account_kingdee");

            // JDPageMatchWindowViewModel's Kingdee lookup, on the SQL Server stand-in, then its insert.
            var kd_rows = DataQuery.Query("select * from T_item where FName = '" + "王五's 公司".Replace("'", "''") + "'", DbType.Kindee);
            // FNAME has commas and CRLF stripped before its quotes are doubled. This name has
            // neither, so it is stored unchanged. The date text has to fit the to_date mask
            // exactly.
            int count = new OracleHelper(DbType.RenvorioPay).ExecuteNonQuery(string.Format("INSERT INTO  T_ACCOUNT_KINGDEE (AUTH_ID, ACCOUNT, NAME, FITEMID, FNUMBER , FNAME, CREATE_USER, CREATE_DATE) VALUES ({0},'{1}','{2}','{3}','{4}','{5}','Hand Match - - ',to_date('{6}','yyyy-mm-dd hh24:mi:ss') )",
                7, "a7", "王五", kd_rows.Rows[0]["FITEMID"].ToString().Replace("'", "''"),
                kd_rows.Rows[0]["FNUMBER"].ToString().Replace("'", "''"), kd_rows.Rows[0]["FNAME"].ToString().Replace(",", "").Replace("\r\n", "").Replace("'", "''"), "2026-12-13 08:09:10"));

            DataTable rows = DataQuery.Query("select * from T_ACCOUNT_KINGDEE where auth_id = '7' ", DbType.RenvorioPay);

            Assert.Equal(1, kd_rows.Rows.Count);
            Assert.Equal(1, count);
            Assert.Equal("100", rows.Rows[0]["FITEMID"].ToString());
            Assert.Equal("王五's 公司", rows.Rows[0]["FNAME"]);
            Assert.Equal(new DateTime(2026, 12, 13, 8, 9, 10), rows.Rows[0]["CREATE_DATE"]);
        }

        [Fact]
        public void VoucherPageListsTheNewestHundredByDate()
        {
            Exec(DbType.Kindee, "delete from t_Voucher");
            // Voucher i is dated 2026-01-01 plus i days, so FNumber grows with FDate. 105 rows run
            // from 2026-01-02 to 2026-04-16.
            Exec(DbType.Kindee, "insert into t_Voucher (FDate, FNumber, FExplanation) values "
                + string.Join(",", Enumerable.Range(1, 105).Select(i => $"('{new DateTime(2026, 1, 1).AddDays(i):yyyy-MM-dd}', {i}, '凭证{i}')")));

            // JDDataPageViewModel's Query: its BaseSql with no filter and its ORDER BY.
            string sql = string.Format(@"
                       select top 100 * from t_Voucher  
                         WHERE 1 = 1 {0} {1}
                            ", "", @" order by FDate desc ");
            DataTable list = DataQuery.Query(sql, new object[0], DataColumnUtils.IsSelectedDefaultFalse, true, DbType.Kindee);

            // Top 100 by date descending keeps vouchers 105 down to 6. Range(6, 100) reversed is
            // that list, 105 first.
            Assert.Equal(Enumerable.Range(6, 100).Reverse(), list.AsEnumerable().Select(r => Convert.ToInt32(r["FNumber"])));
        }

        [Fact]
        public void AFailedStatementReachesTheCaller()
        {
            Assert.ThrowsAny<Exception>(() => DataQuery.Query("select * from t_no_such_table", DbType.RenvorioPay));
            Assert.ThrowsAny<Exception>(() => DataQuery.Query("select 1", DbTypeHelper.GetDbType("NoSuchDb")));
            // Kindee goes through SqlClient, so the failure is a SqlException, and its message
            // carries the table name from the server's error.
            Assert.Contains("t_no_such_table", Assert.Throws<SqlException>(() => DataQuery.Query("select * from t_no_such_table", DbType.Kindee)).Message);
        }

        [Fact]
        public void ReportDictionaryEntryIsInsertedUpdatedRunAndDeleted()
        {
            SQLiteHelper.SQLite.TransactionExec(new[] { "delete from T_REPORT_DICTIONARY" }.ToList());
            // IFNULL gives 1 on the empty table. Without it max(id)+1 would be null.
            int id = Converter.Convert<int>(SQLiteHelper.SQLite.QueryDictionary("select IFNULL(max(id),0)+1 ID from T_REPORT_DICTIONARY ")["ID"]);
            Assert.True(SQLiteHelper.SQLite.TransactionExec(new[] { $"insert into T_REPORT_DICTIONARY (ID,  NAME,   SQL , DBTYPE ) values({id},'支付账户','select name from t_account', 'RenvorioPay');" }.ToList())._Result);
            Assert.True(SQLiteHelper.SQLite.TransactionExec(new[] { $"update T_REPORT_DICTIONARY set name ='支付账户2',sql = 'select account from t_account',dbtype = 'RenvorioPay'  where id = {id}" }.ToList())._Result);
            Exec(DbType.RenvorioPay, "delete from t_account");
            Exec(DbType.RenvorioPay, "insert into t_account (account, name) values ('acc1', '赵六')");

            DataTable entries = DataQuery.Query("select t.id ID,t.name NAME,t.sql,t.dbtype from t_report_dictionary t", DbType.ReportModule);
            DataRow entry = entries.Rows[0];
            // The stored SQL runs against the database named by the entry's DBTYPE text, here
            // RenvorioPay.
            DataTable result = DataQuery.Query(Converter.Convert<string>(entry["SQL"]), DbTypeHelper.GetDbType(Converter.Convert<string>(entry["DBTYPE"])));

            Assert.Equal("支付账户2", entry["NAME"]);
            Assert.Equal("acc1", result.Rows[0]["ACCOUNT"]);
            Assert.True(SQLiteHelper.SQLite.TransactionExec(new[] { $"delete from T_REPORT_DICTIONARY where id = {id}" }.ToList())._Result);
            // The entry was the only one, so after its delete the table is empty.
            Assert.Equal(0, DataQuery.Query("select * from T_REPORT_DICTIONARY", DbType.ReportModule).Rows.Count);
        }

        [Fact]
        public void TransactionExecRollsBackAllOnAFailure()
        {
            SQLiteHelper.SQLite.TransactionExec(new[] { "delete from T_REPORT_DICTIONARY" }.ToList());

            // The second statement fails, so the first insert has to be undone with it.
            var result = SQLiteHelper.SQLite.TransactionExec(new[] { "insert into T_REPORT_DICTIONARY (ID, NAME) values (1, 'a')", "insert into T_NO_SUCH_TABLE values (1)" }.ToList());

            Assert.False(result._Result);
            Assert.Contains("T_NO_SUCH_TABLE", result._ErrorCode);
            // No rows left proves the first insert was rolled back.
            Assert.Equal(0, DataQuery.Query("select * from T_REPORT_DICTIONARY", DbType.ReportModule).Rows.Count);
        }
    }
}
