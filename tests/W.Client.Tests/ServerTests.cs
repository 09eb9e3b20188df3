using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using W.Client.Models;
using W.Client.Utils;
using W.Client.ViewModels.Common;
using Xunit;

namespace W.Client.Tests
{
    /// <summary>
    /// Jobs that go through DataRequest to the backend, here the stand-in server (tests/run.sh starts it).
    /// </summary>
    public class ServerTests
    {
        // OrganizationListViewModel's list query.
        private const string OrganizationListSql = @"
                                select * from (select
	                                o.id,
	                                o.name,
	                                o.alias,
	                                o.type,
	                                o.address,
	                                o.contact,
	                                o.phone,
                                    o.status,
	                                o.memo
                                from
	                                t_organization o   
                                   order by o.create_date desc)
                                   where rownum <= 5000
                            ";

        // OrganizationInputViewModel's query of one organization.
        private const string OrganizationSql = @"
                            select
                                o.id,
	                            o.name,
	                            o.alias,
	                            o.type,
	                            o.address,
	                            o.contact,
                                o.status,
                                o.memo,
	                            o.phone
                            from
	                            t_organization o where o.id = ?";

        [Fact]
        public void OrganizationIsAddedUpdatedAndDeleted()
        {
            // Every listed organization is removed first, so the list later holds only what this
            // test adds. The list stops at 5000 rows.
            DataRequest.Post<int?>("/organization/delete", JsonConvert.SerializeObject(
                DataRequest.Query(OrganizationListSql).AsEnumerable().Select(r => new Dictionary<string, long> { { "id", Convert.ToInt64(r["ID"]) } })));
            // In add mode the input dialog's Data holds every column with no value.
            Dictionary<string, object> empty = DataRequest.QueryDictionary(OrganizationSql, new object[] { null });
            Assert.Null(empty["ID"]);

            var added = DataRequest.Post<int?>("/organization/add", JsonConvert.SerializeObject(new { name = "深圳分公司", alias = "SZ", type = "2", address = "深圳", contact = "张三", phone = "123", memo = (string)null }));
            Assert.Equal("success", added.Status);
            DataTable list = DataRequest.Query(OrganizationListSql, DataColumnUtils.IsSelectedDefaultFalse);
            // The list is ordered by create_date descending and every older organization was
            // deleted, so row 0 is the one just added.
            Assert.Equal("深圳分公司", list.Rows[0]["NAME"]);
            Assert.False((bool)list.Rows[0]["IsSelected"]);

            // The ID comes back as an Oracle number, so Converter turns it into int? for the query
            // parameter.
            Dictionary<string, object> data = DataRequest.QueryDictionary(OrganizationSql, new object[] { Converter.Convert<int?>(list.Rows[0]["ID"]) });
            // The update posts every field and changes only the name. The other fields are carried
            // over from the read, so they are not blanked.
            var updated = DataRequest.Post<int?>("/organization/update", JsonConvert.SerializeObject(new
            {
                id = Converter.Convert<int?>(data["ID"]), name = "广州分公司", alias = Converter.Convert<string>(data["ALIAS"]), type = Converter.Convert<string>(data["TYPE"]),
                address = Converter.Convert<string>(data["ADDRESS"]), contact = Converter.Convert<string>(data["CONTACT"]), phone = Converter.Convert<string>(data["PHONE"]),
                status = Converter.Convert<string>(data["STATUS"]), memo = Converter.Convert<string>(data["MEMO"])
            }));
            Assert.Equal("success", updated.Status);
            Assert.Equal("广州分公司", DataRequest.QueryDictionary(OrganizationSql, new object[] { data["ID"] })["NAME"]);

            var deleted = DataRequest.Post<int?>("/organization/delete", JsonConvert.SerializeObject(new[] { new Dictionary<string, long> { { "id", Convert.ToInt64(data["ID"]) } } }));
            Assert.Equal("success", deleted.Status);
            // The only organization was deleted, so the list is empty again.
            Assert.Equal(0, DataRequest.Query(OrganizationListSql).Rows.Count);
        }

        [Fact]
        public void PermissionTreeQueryAndPagedListWork()
        {
            DataRequest.Post<int?>("/permition/delete", JsonConvert.SerializeObject(
                DataRequest.Query("select code from t_permition").AsEnumerable().Select(r => new Dictionary<string, string> { { "id", r["CODE"].ToString() } })), 300000, true);
            // Org hangs under ROOT and OrgAdd under Org, so filtering by parent Org should give
            // exactly OrgAdd.
            Assert.Equal("success", DataRequest.Post<int?>("/permition/add", JsonConvert.SerializeObject(new { code = "Org", name = "机构", description = "机构管理", pcode = "ROOT" })).Status);
            Assert.Equal("success", DataRequest.Post<int?>("/permition/add", JsonConvert.SerializeObject(new { code = "OrgAdd", name = "新增机构", description = "新增", pcode = "Org" })).Status);

            // PermitionManagePageViewModel's tree query: describe is an alias Oracle allows.
            DataTable tree = DataRequest.Query(@"SELECT t.code,
       t.name,
       t.description describe,
       t.pcode parent FROM t_permition t");
            // Its paged list filtered by parent code, as Query and GetPageSql build it: the paging
            // RN column is dropped.
            DataTable page = DataRequest.Query("SELECT * FROM ( select rownum rn, mt.* from (SELECT t.* from t_permition t WHERE 1 = 1  and t.pcode=?and rownum <= 500  ORDER BY t.pcode) mt where rownum <= 1000 ) where rn > 0",
                new object[] { "Org" }, DataColumnUtils.IsSelectedDefaultFalse, true);

            Assert.Equal("新增", tree.Select("CODE = 'OrgAdd'")[0]["DESCRIBE"]);
            Assert.Equal("Org", tree.Select("CODE = 'OrgAdd'")[0]["PARENT"]);
            // Only OrgAdd has pcode Org.
            Assert.Equal(1, page.Rows.Count);
            Assert.Equal("OrgAdd", page.Rows[0]["CODE"]);
            Assert.False(page.Columns.Contains("RN"));
        }

        [Fact]
        public void OrderBatchEditSetsTheChosenFieldOnOrdersMatchedByTheChosenNumber()
        {
            var wlms = new W.Client.Utils.DBUtils.OracleHelper(W.Client.Utils.DBUtils.DbType.RenvorioWlms);
            wlms.ExecuteNonQuery("delete from t_sendout_order");
            wlms.ExecuteNonQuery("insert into t_sendout_order (waybill_num, transport_num, pieces) values ('W1', 'T1', 1)");

            // OrderUpdateBatchViewModel's payload: a transfer number (NumberType 1) and the pieces field (Field 1).
            var pieces = DataRequest.Post<string>("/wlms/sendout/edit", JsonConvert.SerializeObject(new { Number = "T1", Value = (int?)5, NumberType = 1, Field = 1 }));
            var memo = DataRequest.Post<string>("/wlms/sendout/edit", JsonConvert.SerializeObject(new { Number = "W1", Value = "加急", NumberType = 0, Field = 7 }));
            // No order has W9, so the backend answers error rather than success.
            var unknown = DataRequest.Post<string>("/wlms/sendout/edit", JsonConvert.SerializeObject(new { Number = "W9", Value = "x", NumberType = 0, Field = 7 }));

            DataTable order = DataRequest.Query("select pieces, memo from t_sendout_order where waybill_num = ?", new object[] { "W1" }, null);
            Assert.Equal(new[] { "success", "success", "error" }, new[] { pieces.Status, memo.Status, unknown.Status });
            // Pieces comes back as a number column, read here as decimal.
            Assert.Equal(5m, order.Rows[0]["PIECES"]);
            Assert.Equal("加急", order.Rows[0]["MEMO"]);
        }

        [Fact]
        public void DeliveryPercentListsSignedOrdersPerCityKeyedByAnIdThatRefreshFinds()
        {
            var wlms = new W.Client.Utils.DBUtils.OracleHelper(W.Client.Utils.DBUtils.DbType.RenvorioWlms);
            wlms.ExecuteNonQuery("delete from t_sendout_order");
            wlms.ExecuteNonQuery("insert into t_sendout_order (id, receiver_city, sign_date, create_date) values (5, '深圳', '2020-01-02', '2020-01-01')");
            wlms.ExecuteNonQuery("insert into t_sendout_order (id, receiver_city, sign_date, create_date) values (9, '深圳', '2020-01-02', '2020-01-01')");
            wlms.ExecuteNonQuery("insert into t_sendout_order (id, receiver_city, sign_date, create_date) values (12, '广州', '2020-01-02', '2020-01-01')");
            // Order 13 has no sign_date, so it is left out. 广州 counts 1, and 深圳 counts 2 with
            // min(id) 5. The list id of 深圳 is therefore 5, which the refresh query looks up.
            wlms.ExecuteNonQuery("insert into t_sendout_order (id, receiver_city, create_date) values (13, '广州', '2020-01-01')");

            // DeliveryPercentPageViewModel's BaseSql, its first page and its RefreshRow query.
            string baseSql = @"
                        SELECT * FROM (SELECT o.receiver_city, min(o.id) id, count(*) num, 0 Day50 , 0 Num50 ,  0 Day80 , 0 Num80 ,  0 Day90 , 0 Num90 ,  0 Day98 , 0 Num98
  FROM t_sendout_order o
 where o.SIGN_DATE is not null  {0} 
   and to_char(o.create_date, 'yyyyMMdd') >= '20190701'
 group by o.receiver_city
) 
 {1}
                            ";
            string querySql = string.Format(baseSql, "", " order by  receiver_city ");
            DataTable page = DataRequest.Query("SELECT * FROM ( select rownum rn, mt.* from (" + querySql + ") mt where rownum <= 1000 ) where rn > 0",
                new object[0], DataColumnUtils.IsSelectedDefaultFalse, true);
            // Without RegexOptions.Singleline, . does not cross a newline. {0} and {1} sit on
            // different lines, so each is removed on its own. If both were on one line, the text
            // between them would go too.
            DataTable row = DataRequest.Query(string.Format(@"select 0 RN,t.* from
                                            ( {0} ) t where t.ID={1} ", System.Text.RegularExpressions.Regex.Replace(baseSql, "\\{.*\\}", ""), 5),
                DataColumnUtils.IsSelectedDefaultTrue, true);

            // Two cities have signed orders.
            Assert.Equal(2, page.Rows.Count);
            Assert.Equal("5", page.Select("RECEIVER_CITY = '深圳'")[0]["ID"].ToString());
            Assert.Equal(1m, Convert.ToDecimal(page.Select("RECEIVER_CITY = '广州'")[0]["NUM"]));
            Assert.Equal("深圳", row.Rows[0]["RECEIVER_CITY"]);
        }

        [Fact]
        public void SignInFillsTheUsersPermissionsAndAWrongPasswordLeavesThemEmpty()
        {
            var wlms = new W.Client.Utils.DBUtils.OracleHelper(W.Client.Utils.DBUtils.DbType.RenvorioWlms);
            wlms.ExecuteNonQuery("delete from t_user");
            wlms.ExecuteNonQuery("delete from t_role");
            wlms.ExecuteNonQuery("insert into t_role (id, name, permission) values (1, '管理员', 'OrganizationManagementAdd,ReportDictionaryManagementAdd')");
            wlms.ExecuteNonQuery("insert into t_user (account, password, name, role_id) values ('admin', 'secret', '管理员', 1)");
            var login = new LoginViewModel { Account = "admin", Password = "secret" };

            // Login gives null on success and a message otherwise.
            Assert.Null(login.Login());
            Assert.Equal("管理员", Environmental.Name);
            Assert.True(UserPermition.HasPermition("OrganizationManagementAdd"));
            Assert.False(UserPermition.HasPermition("OrganizationManagementDelete"));

            login.Password = "wrong";
            Assert.NotNull(login.Login());
            // A failed sign-in clears the permissions left from the successful one.
            Assert.False(UserPermition.HasPermition("OrganizationManagementAdd"));
        }

        [Fact]
        public void WaybillNumberRuleRewritesMatchingNumbers()
        {
            new W.Client.Utils.DBUtils.OracleHelper(W.Client.Utils.DBUtils.DbType.RenvorioWlms).ExecuteNonQuery("delete from t_config");
            // The rule is pattern→replacement. The C# text \\\\d reaches SQL as \\d, which the
            // database stores as \d. JD123 becomes 123-CN, and SF123 does not match, so it comes
            // back unchanged.
            new W.Client.Utils.DBUtils.OracleHelper(W.Client.Utils.DBUtils.DbType.RenvorioWlms).ExecuteNonQuery("insert into t_config (`key`, value) values ('transfernum.rule', '^JD(\\\\d+)$→$1-CN')");

            Assert.Equal("123-CN", WaybillNumberRule.ReturnNo("JD123"));
            Assert.Equal("SF123", WaybillNumberRule.ReturnNo("SF123"));
        }

        [Fact]
        public void ServerErrorsReachTheCaller()
        {
            // Name is left out, so the add fails and the backend sends back an error status with a
            // message.
            var result = DataRequest.Post<int?>("/organization/add", JsonConvert.SerializeObject(new { alias = "x" }));
            Assert.Equal("error", result.Status);
            Assert.False(string.IsNullOrEmpty(result.Message));

            var ex = Assert.ThrowsAny<Exception>(() => DataRequest.Query("select * from t_no_such_table"));
            Assert.Contains("t_no_such_table", ex.Message, StringComparison.OrdinalIgnoreCase);
        }
    }
}
