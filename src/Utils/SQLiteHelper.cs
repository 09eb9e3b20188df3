using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using W.Client.Base;

namespace W.Client.Utils
{
    /// <summary>
    /// 报表字典的 SQLite 数据库：程序目录下的 ReportModule.db，缺表时建表 T_REPORT_DICTIONARY
    /// </summary>
    public class SQLiteHelper
    {
        public static readonly SQLiteHelper SQLite = new SQLiteHelper(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportModule.db"));

        private readonly string connectionString;
        private bool created;

        public SQLiteHelper(string path)
        {
            connectionString = "Data Source=" + path;
        }

        public SQLiteConnection CreateConnection()
        {
            var conn = new SQLiteConnection(connectionString);
            if (!created)
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "create table if not exists T_REPORT_DICTIONARY (ID INTEGER PRIMARY KEY, NAME TEXT, SQL TEXT, DBTYPE TEXT)";
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
                created = true;
            }
            return conn;
        }

        /// <summary>
        /// The first row by column name; with no row every column maps to null.
        /// </summary>
        public Dictionary<string, object> QueryDictionary(string sql)
        {
            var dic = new Dictionary<string, object>();
            using (var conn = CreateConnection())
            using (var cmd = new SQLiteCommand(sql, conn))
            {
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    bool hasRow = reader.Read();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        dic[reader.GetName(i)] = hasRow ? reader.GetValue(i) : null;
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// Runs every statement in one transaction; a failure rolls all back and is reported in
        /// the result instead of thrown.
        /// </summary>
        public ExecResult TransactionExec(List<string> sqls)
        {
            try
            {
                using (var conn = CreateConnection())
                {
                    conn.Open();
                    using (var tran = conn.BeginTransaction())
                    {
                        foreach (string sql in sqls)
                        {
                            using (var cmd = new SQLiteCommand(sql, conn, tran))
                            {
                                cmd.ExecuteNonQuery();
                            }
                        }
                        tran.Commit();
                    }
                }
                return ExecResult.SetResultOK();
            }
            catch (Exception ex)
            {
                var result = ExecResult.SetResultError();
                result._ErrorCode = ex.Message;
                return result;
            }
        }
    }
}
