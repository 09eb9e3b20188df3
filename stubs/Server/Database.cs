// Part of the stand-in for the company's backend server: runs statements on the MariaDB
// stand-in database through the Oracle.ManagedDataAccess stand-in.
using System;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;

namespace W.Server
{
    public sealed class Database
    {
        private readonly string connectionString;

        public Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// An open connection, already in Oracle mode.
        /// </summary>
        public OracleConnection Open()
        {
            var connection = new OracleConnection(connectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Runs a query; the upper-case column names and the rows, each value as the driver gives
        /// it.
        /// </summary>
        public static QueryResult Query(OracleConnection connection, string sql, IList<object> parameters)
        {
            var result = new QueryResult();
            using (OracleCommand command = Command(connection, null, sql, parameters))
            using (OracleDataReader reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    result.Columns.Add(reader.GetName(i));
                }
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    result.Rows.Add(row);
                }
            }
            return result;
        }

        public static int Execute(OracleConnection connection, OracleTransaction transaction, string sql, params object[] parameters)
        {
            using (OracleCommand command = Command(connection, transaction, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs an insert into a table with an AUTO_INCREMENT id and returns the new id.
        /// </summary>
        public static long Insert(OracleConnection connection, string sql, params object[] parameters)
        {
            Execute(connection, null, sql, parameters);
            using (OracleCommand command = Command(connection, null, "select last_insert_id() from dual", null))
            {
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        private static OracleCommand Command(OracleConnection connection, OracleTransaction transaction, string sql, IList<object> parameters)
        {
            var command = new OracleCommand(sql, connection);
            command.Transaction = transaction;
            if (parameters != null)
            {
                foreach (object value in parameters)
                {
                    command.Parameters.Add(new OracleParameter(null, value ?? DBNull.Value));
                }
            }
            return command;
        }
    }

    public sealed class QueryResult
    {
        public readonly List<string> Columns = new List<string>();
        public readonly List<object[]> Rows = new List<object[]>();
    }
}
