using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SQLite;
using Oracle.ManagedDataAccess.Client;

namespace W.Client.Utils.DBUtils
{
    /// <summary>
    /// 直连数据库查询：每次调用一个连接，按 DbType 的 EnumDescription 选驱动（SQLServer、Oracle、SQLite）
    /// 和 appSettings 中的连接串
    /// </summary>
    public class DataQuery
    {
        public static DataTable Query(string sql, DbType dbType)
        {
            return Query(sql, null, null, false, dbType);
        }

        public static DataTable Query(string sql, Action<DataTable> option, DbType dbType)
        {
            return Query(sql, null, option, false, dbType);
        }

        public static DataTable Query(string sql, Action<DataTable> option, bool hasRowNumber, DbType dbType)
        {
            return Query(sql, null, option, hasRowNumber, dbType);
        }

        public static DataTable Query(string sql, object[] parameters, Action<DataTable> option, DbType dbType)
        {
            return Query(sql, parameters, option, false, dbType);
        }

        /// <summary>
        /// hasRowNumber: the first column is the paging RN, which is dropped from the table.
        /// </summary>
        public static DataTable Query(string sql, object[] parameters, Action<DataTable> option, bool hasRowNumber, DbType dbType)
        {
            var table = new DataTable();
            using (DbConnection conn = CreateConnection(dbType))
            using (DbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; parameters != null && i < parameters.Length; i++)
                {
                    DbParameter p = cmd.CreateParameter();
                    p.Value = parameters[i] ?? DBNull.Value;
                    cmd.Parameters.Add(p);
                }
                conn.Open();
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string name = reader.GetName(i);
                        while (table.Columns.Contains(name))
                        {
                            name += "1";
                        }
                        table.Columns.Add(name, reader.GetFieldType(i));
                    }
                    var values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        table.Rows.Add(values);
                    }
                }
            }
            if (hasRowNumber && table.Columns.Count > 0 && table.Columns[0].ColumnName.ToUpper() == "RN")
            {
                table.Columns.RemoveAt(0);
            }
            option?.Invoke(table);
            return table;
        }

        public static DbConnection CreateConnection(DbType dbType)
        {
            EnumDescriptionAttribute desc = DbTypeHelper.GetDescription(dbType);
            switch (desc?.Type)
            {
                case "SQLServer":
                    return new SqlConnection(ConfigurationManager.AppSettings[desc.Description]);
                case "Oracle":
                    return new OracleConnection(ConfigurationManager.AppSettings[desc.Description]);
                case "SQLite":
                    return W.Client.Utils.SQLiteHelper.SQLite.CreateConnection();
                default:
                    throw new NotSupportedException(dbType.ToString());
            }
        }
    }

    public class DbTypeHelper
    {
        /// <summary>
        /// The DbType of that member name; Unkonw for any other name.
        /// </summary>
        public static DbType GetDbType(string name)
        {
            DbType dbType;
            return Enum.TryParse(name, out dbType) ? dbType : DbType.Unkonw;
        }

        public static EnumDescriptionAttribute GetDescription(DbType dbType)
        {
            var field = typeof(DbType).GetField(dbType.ToString());
            return (EnumDescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(EnumDescriptionAttribute));
        }
    }

    /// <summary>
    /// 执行 Oracle 类数据库的更新语句
    /// </summary>
    public class OracleHelper
    {
        private readonly DbType dbType;

        public OracleHelper(DbType dbType)
        {
            this.dbType = dbType;
        }

        public int ExecuteNonQuery(string sql)
        {
            using (DbConnection conn = DataQuery.CreateConnection(dbType))
            using (DbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
