// Stand-in for ODP.NET's OracleConnection (Oracle.ManagedDataAccess): opens a MySqlConnector
// connection to the MariaDB stand-in database (stubs/db) and puts it in Oracle mode.
using System;
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace Oracle.ManagedDataAccess.Client
{
    /// <summary>
    /// A connection given an Oracle connection string such as
    /// <c>Data Source=127.0.0.1:3307/jnetwlms;User Id=root;Password=</c>. The host, port and
    /// service name of the Data Source become MariaDB's server, port and database. Every Open
    /// runs <c>SET SQL_MODE='ORACLE'</c> before anything else, so ROWNUM, NVL, CHR, || and
    /// derived tables without an alias work as they do on Oracle.
    /// </summary>
    public sealed class OracleConnection : DbConnection
    {
        private readonly MySqlConnection inner = new MySqlConnection();
        private string connectionString = string.Empty;

        public OracleConnection()
        {
        }

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal MySqlConnection Inner
        {
            get { return inner; }
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? string.Empty;
                inner.ConnectionString = Translate(connectionString);
            }
        }

        public override string Database
        {
            get { return inner.Database; }
        }

        public override string DataSource
        {
            get { return inner.DataSource; }
        }

        public override string ServerVersion
        {
            get { return inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return inner.State; }
        }

        public override void Open()
        {
            inner.Open();
            try
            {
                using (var command = new MySqlCommand("SET SQL_MODE='ORACLE'", inner))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch
            {
                inner.Close();
                throw;
            }
        }

        public override void Close()
        {
            inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            inner.ChangeDatabase(databaseName);
        }

        public new OracleTransaction BeginTransaction()
        {
            return BeginTransaction(IsolationLevel.Unspecified);
        }

        public new OracleTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return new OracleTransaction(this, inner.BeginTransaction(isolationLevel));
        }

        public new OracleCommand CreateCommand()
        {
            return new OracleCommand(null, this);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Turns an Oracle connection string into MySqlConnector's. Data Source takes the EZConnect
        /// form [//]host[:port][/database]; User Id and Password keep their meaning; any other key
        /// is handed on unchanged, so MySqlConnector rejects one it does not know.
        /// </summary>
        internal static string Translate(string oracleConnectionString)
        {
            var source = new DbConnectionStringBuilder();
            source.ConnectionString = oracleConnectionString;
            var target = new MySqlConnectionStringBuilder();
            foreach (string key in source.Keys)
            {
                string value = Convert.ToString(source[key]);
                switch (key.ToLowerInvariant())
                {
                    case "data source":
                        SetDataSource(target, value);
                        break;
                    case "user id":
                        target.UserID = value;
                        break;
                    case "password":
                        target.Password = value;
                        break;
                    default:
                        target[key] = value;
                        break;
                }
            }
            return target.ConnectionString;
        }

        private static void SetDataSource(MySqlConnectionStringBuilder target, string dataSource)
        {
            string rest = dataSource.Trim();
            if (rest.StartsWith("//", StringComparison.Ordinal))
            {
                rest = rest.Substring(2);
            }
            int slash = rest.IndexOf('/');
            if (slash >= 0)
            {
                target.Database = rest.Substring(slash + 1);
                rest = rest.Substring(0, slash);
            }
            int colon = rest.IndexOf(':');
            if (colon >= 0)
            {
                target.Port = uint.Parse(rest.Substring(colon + 1));
                rest = rest.Substring(0, colon);
            }
            target.Server = rest;
        }
    }
}
