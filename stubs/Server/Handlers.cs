// Part of the stand-in for the company's backend server: the endpoints the program posts to,
// each answered from the MariaDB stand-in database (database jnetwlms, Oracle mode).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using Oracle.ManagedDataAccess.Client;

namespace W.Server
{
    public sealed class Handlers
    {
        /// <summary>
        /// The columns of t_sendout_order that /wlms/sendout/edit matches on, by NumberType (the
        /// program's order-number kinds: waybill number, transfer number, reference number).
        /// </summary>
        private static readonly Dictionary<long, string> OrderNumberColumns = new Dictionary<long, string>
        {
            { 0, "waybill_num" },
            { 1, "transport_num" },
            { 2, "reference_no" }
        };

        /// <summary>
        /// The columns of t_sendout_order that /wlms/sendout/edit sets, by Field (the values of
        /// EnumProvider.OrderEditField, named by Lang.Enum.OrderEditField.1 to 8). Field 1 (pieces)
        /// takes a whole number, field 2 (weight) a number, the others text.
        /// </summary>
        private static readonly Dictionary<long, string> OrderEditColumns = new Dictionary<long, string>
        {
            { 1, "pieces" },
            { 2, "weight" },
            { 3, "transport_num" },
            { 4, "channel" },
            { 5, "dest_country" },
            { 6, "reference_no" },
            { 7, "memo" },
            { 8, "service_provider" }
        };

        private readonly Database database;

        public Handlers(Database database)
        {
            this.database = database;
        }

        /// <summary>
        /// Answers a POST to path with the given body; a refused request or a failed statement
        /// answers an error carrying the reason.
        /// </summary>
        public Reply Handle(string path, string body)
        {
            try
            {
                using (JsonDocument document = Parse(body))
                {
                    JsonElement root = document.RootElement;
                    switch (path.TrimEnd('/'))
                    {
                        case "/query":
                            return Query(root);
                        case "/organization/add":
                            return AddOrganization(root);
                        case "/organization/update":
                            return UpdateOrganization(root);
                        case "/organization/delete":
                            return DeleteOrganizations(root);
                        case "/role/add":
                            return AddRole(root);
                        case "/permition/add":
                            return AddPermission(root);
                        case "/permition/delete":
                            return DeletePermissions(root);
                        case "/wlms/sendout/edit":
                            return EditOrders(root);
                        case "/login":
                            return Login(root);
                        default:
                            return Reply.Error("Unknown path " + path);
                    }
                }
            }
            catch (Exception ex)
            {
                return Reply.Error(ex.Message);
            }
        }

        /// <summary>
        /// {"sql": "...", "params": [...]}: the statement with its ? placeholders filled in order.
        /// </summary>
        private Reply Query(JsonElement root)
        {
            string sql = JsonValues.GetText(root, "sql");
            if (string.IsNullOrWhiteSpace(sql))
            {
                throw new RequestException("\"sql\" is missing");
            }
            var parameters = new List<object>();
            JsonElement list;
            if (root.TryGetProperty("params", out list) && list.ValueKind != JsonValueKind.Null)
            {
                if (list.ValueKind != JsonValueKind.Array)
                {
                    throw new RequestException("\"params\" must be an array");
                }
                foreach (JsonElement item in list.EnumerateArray())
                {
                    parameters.Add(JsonValues.ToParameter(item));
                }
            }

            QueryResult result;
            using (OracleConnection connection = database.Open())
            {
                result = Database.Query(connection, sql, parameters);
            }
            var data = new Dictionary<string, object>();
            data["columns"] = result.Columns;
            data["rows"] = result.Rows;
            return Reply.Success(data);
        }

        /// <summary>
        /// {name, alias, type, address, contact, phone, memo}: a new organization, status 1; the
        /// new id.
        /// </summary>
        private Reply AddOrganization(JsonElement root)
        {
            RequireObject(root);
            string name = Required(root, "name");
            long type = RequiredWhole(root, "type");
            using (OracleConnection connection = database.Open())
            {
                long id = Database.Insert(connection,
                    "insert into t_organization (name, alias, type, address, contact, phone, memo, status, create_date) values (?, ?, ?, ?, ?, ?, ?, 1, sysdate)",
                    name,
                    JsonValues.GetText(root, "alias"),
                    type,
                    JsonValues.GetText(root, "address"),
                    JsonValues.GetText(root, "contact"),
                    JsonValues.GetText(root, "phone"),
                    JsonValues.GetText(root, "memo"));
                return Reply.Success(id);
            }
        }

        /// <summary>
        /// {id, name, alias, type, address, contact, phone, status, memo}: the organization's new
        /// values; the number of rows changed (1).
        /// </summary>
        private Reply UpdateOrganization(JsonElement root)
        {
            RequireObject(root);
            long id = RequiredWhole(root, "id");
            string name = Required(root, "name");
            long type = RequiredWhole(root, "type");
            long status = RequiredWhole(root, "status");
            using (OracleConnection connection = database.Open())
            {
                int count = Database.Execute(connection, null,
                    "update t_organization set name = ?, alias = ?, type = ?, address = ?, contact = ?, phone = ?, status = ?, memo = ? where id = ?",
                    name,
                    JsonValues.GetText(root, "alias"),
                    type,
                    JsonValues.GetText(root, "address"),
                    JsonValues.GetText(root, "contact"),
                    JsonValues.GetText(root, "phone"),
                    status,
                    JsonValues.GetText(root, "memo"),
                    id);
                if (count == 0)
                {
                    return Reply.Error("No organization with id " + id);
                }
                return Reply.Success(count);
            }
        }

        /// <summary>
        /// [{"id": n}, ...]: the organizations deleted, all or none; the number deleted.
        /// </summary>
        private Reply DeleteOrganizations(JsonElement root)
        {
            var ids = new List<object>();
            foreach (JsonElement item in Items(root, false))
            {
                ids.Add(RequiredWhole(item, "id"));
            }
            return DeleteEach("delete from t_organization where id = ?", ids);
        }

        /// <summary>
        /// {name, description}: a new role with no permissions, status 1; the new id.
        /// </summary>
        private Reply AddRole(JsonElement root)
        {
            RequireObject(root);
            string name = Required(root, "name");
            using (OracleConnection connection = database.Open())
            {
                long id = Database.Insert(connection,
                    "insert into t_role (name, description, status, create_date) values (?, ?, 1, sysdate)",
                    name,
                    JsonValues.GetText(root, "description"));
                return Reply.Success(id);
            }
        }

        /// <summary>
        /// {code, name, description, pcode}: a new permission under the parent code pcode; the
        /// new id. A code already taken fails on the table's unique key.
        /// </summary>
        private Reply AddPermission(JsonElement root)
        {
            RequireObject(root);
            string code = Required(root, "code");
            string name = Required(root, "name");
            using (OracleConnection connection = database.Open())
            {
                long id = Database.Insert(connection,
                    "insert into t_permition (code, name, description, pcode, create_date) values (?, ?, ?, ?, sysdate)",
                    code,
                    name,
                    JsonValues.GetText(root, "description"),
                    JsonValues.GetText(root, "pcode"));
                return Reply.Success(id);
            }
        }

        /// <summary>
        /// [{"id": code}, ...] (the id is the permission code): the permissions deleted, all or
        /// none; the number deleted.
        /// </summary>
        private Reply DeletePermissions(JsonElement root)
        {
            var codes = new List<object>();
            foreach (JsonElement item in Items(root, false))
            {
                codes.Add(Required(item, "id"));
            }
            return DeleteEach("delete from t_permition where code = ?", codes);
        }

        /// <summary>
        /// One item or an array of items {Number, Value, NumberType, Field}: in each order whose
        /// NumberType column equals Number, the Field column is set to Value. All or none; an
        /// order number that matches nothing fails the request. The data is the number of orders
        /// changed, as text.
        /// </summary>
        private Reply EditOrders(JsonElement root)
        {
            using (OracleConnection connection = database.Open())
            using (OracleTransaction transaction = connection.BeginTransaction())
            {
                int total = 0;
                foreach (JsonElement item in Items(root, true))
                {
                    string number = Required(item, "Number").Trim();
                    string numberColumn = Lookup(OrderNumberColumns, RequiredWhole(item, "NumberType"), "NumberType");
                    long field = RequiredWhole(item, "Field");
                    string editColumn = Lookup(OrderEditColumns, field, "Field");
                    object value;
                    if (field == 1)
                    {
                        value = JsonValues.GetWhole(item, "Value");
                    }
                    else if (field == 2)
                    {
                        value = JsonValues.GetNumber(item, "Value");
                    }
                    else
                    {
                        value = JsonValues.GetText(item, "Value");
                    }
                    int count = Database.Execute(connection, transaction,
                        "update t_sendout_order set " + editColumn + " = ? where " + numberColumn + " = ?",
                        value,
                        number);
                    if (count == 0)
                    {
                        return Reply.Error("No order with " + numberColumn + " " + number);
                    }
                    total += count;
                }
                transaction.Commit();
                return Reply.Success(total.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// {"account", "password"}: the signed-in user with the permission codes of the user's
        /// role, or an error saying why not.
        /// </summary>
        private Reply Login(JsonElement root)
        {
            RequireObject(root);
            string account = Required(root, "account");
            string password = JsonValues.GetText(root, "password") ?? string.Empty;
            using (OracleConnection connection = database.Open())
            {
                QueryResult result = Database.Query(connection,
                    "select u.account, u.password, u.name, u.status, u.organization_id, o.name organization_name, r.permission"
                    + " from t_user u left join t_organization o on o.id = u.organization_id"
                    + " left join t_role r on r.id = u.role_id where u.account = ?",
                    new object[] { account });
                if (result.Rows.Count == 0)
                {
                    return Reply.Error("Unknown account " + account);
                }
                object[] row = result.Rows[0];
                if (!string.Equals(Convert.ToString(row[1]), password, StringComparison.Ordinal))
                {
                    return Reply.Error("Wrong password for " + account);
                }
                if (!(row[3] is DBNull) && Convert.ToInt64(row[3]) == 0)
                {
                    return Reply.Error("Account " + account + " is disabled");
                }
                var data = new Dictionary<string, object>();
                data["account"] = row[0];
                data["name"] = row[2];
                data["organizationId"] = row[4];
                data["organizationName"] = row[5];
                data["permission"] = row[6] is DBNull ? string.Empty : row[6];
                return Reply.Success(data);
            }
        }

        private Reply DeleteEach(string sql, List<object> keys)
        {
            using (OracleConnection connection = database.Open())
            using (OracleTransaction transaction = connection.BeginTransaction())
            {
                int total = 0;
                foreach (object key in keys)
                {
                    total += Database.Execute(connection, transaction, sql, key);
                }
                transaction.Commit();
                return Reply.Success(total);
            }
        }

        private static JsonDocument Parse(string body)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                throw new RequestException("The request has no body");
            }
            try
            {
                return JsonDocument.Parse(body);
            }
            catch (JsonException ex)
            {
                throw new RequestException("The request body is not JSON: " + ex.Message);
            }
        }

        /// <summary>
        /// The items of a JSON array; with single set, a lone object counts as one item.
        /// </summary>
        private static List<JsonElement> Items(JsonElement root, bool single)
        {
            var items = new List<JsonElement>();
            if (root.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement item in root.EnumerateArray())
                {
                    RequireObject(item);
                    items.Add(item);
                }
            }
            else if (single && root.ValueKind == JsonValueKind.Object)
            {
                items.Add(root);
            }
            else
            {
                throw new RequestException(single ? "The body must be an object or an array of objects" : "The body must be an array of objects");
            }
            return items;
        }

        private static void RequireObject(JsonElement item)
        {
            if (item.ValueKind != JsonValueKind.Object)
            {
                throw new RequestException("Expected a JSON object, not " + item.GetRawText());
            }
        }

        private static string Required(JsonElement item, string name)
        {
            string text = JsonValues.GetText(item, name);
            if (string.IsNullOrWhiteSpace(text))
            {
                throw new RequestException("\"" + name + "\" is required");
            }
            return text;
        }

        private static long RequiredWhole(JsonElement item, string name)
        {
            long? whole = JsonValues.GetWhole(item, name);
            if (whole == null)
            {
                throw new RequestException("\"" + name + "\" is required");
            }
            return whole.Value;
        }

        private static string Lookup(Dictionary<long, string> columns, long key, string name)
        {
            string column;
            if (!columns.TryGetValue(key, out column))
            {
                throw new RequestException("Unknown " + name + " " + key);
            }
            return column;
        }
    }
}
