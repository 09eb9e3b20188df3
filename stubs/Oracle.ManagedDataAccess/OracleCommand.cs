// Stand-in for ODP.NET's OracleCommand (Oracle.ManagedDataAccess): runs a statement through
// MySqlConnector on the MariaDB stand-in database, in Oracle mode (see OracleConnection).
using System;
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace Oracle.ManagedDataAccess.Client
{
    /// <summary>
    /// Placeholders are JDBC-style <c>?</c>, filled by position from Parameters. Before the
    /// statement is handed on, words that Oracle takes as plain identifiers but MariaDB reserves
    /// (see OracleSql) are quoted.
    /// </summary>
    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();
        private string commandText = string.Empty;
        private OracleConnection connection;
        private OracleTransaction transaction;
        private MySqlCommand running;

        public OracleCommand()
        {
            CommandType = CommandType.Text;
            // 30 seconds in this stub; ODP.NET's OracleCommand starts at 0, meaning no limit.
            CommandTimeout = 30;
            UpdatedRowSource = UpdateRowSource.Both;
        }

        public OracleCommand(string commandText) : this()
        {
            CommandText = commandText;
        }

        public OracleCommand(string commandText, OracleConnection connection) : this(commandText)
        {
            Connection = connection;
        }

        public override string CommandText
        {
            get { return commandText; }
            set { commandText = value ?? string.Empty; }
        }

        public override int CommandTimeout { get; set; }

        public override CommandType CommandType { get; set; }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new OracleConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        public new OracleTransaction Transaction
        {
            get { return transaction; }
            set { transaction = value; }
        }

        public new OracleParameterCollection Parameters
        {
            get { return parameters; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (OracleConnection)value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = (OracleTransaction)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return parameters; }
        }

        public override int ExecuteNonQuery()
        {
            using (MySqlCommand command = CreateInner())
            {
                running = command;
                return command.ExecuteNonQuery();
            }
        }

        public override object ExecuteScalar()
        {
            using (MySqlCommand command = CreateInner())
            {
                running = command;
                return command.ExecuteScalar();
            }
        }

        public new OracleDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new OracleDataReader ExecuteReader(CommandBehavior behavior)
        {
            MySqlCommand command = CreateInner();
            running = command;
            return new OracleDataReader(command, command.ExecuteReader(behavior));
        }

        public override void Cancel()
        {
            MySqlCommand command = running;
            if (command != null)
            {
                command.Cancel();
            }
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OracleParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        private MySqlCommand CreateInner()
        {
            if (connection == null)
            {
                throw new InvalidOperationException("OracleCommand has no Connection.");
            }
            var command = new MySqlCommand(OracleSql.QuoteReservedWords(commandText), connection.Inner);
            command.CommandType = CommandType;
            command.CommandTimeout = CommandTimeout;
            if (transaction != null)
            {
                command.Transaction = transaction.Inner;
            }
            foreach (OracleParameter parameter in parameters)
            {
                // Unnamed, so MySqlConnector binds it to the next ? in the statement.
                var inner = new MySqlParameter();
                // Only Value and Direction are passed on; DbType and Size are dropped here, unlike
                // ODP.NET.
                inner.Value = parameter.Value ?? DBNull.Value;
                // Output values are never copied back into the parameters here, unlike ODP.NET,
                // which fills them after execution.
                inner.Direction = parameter.Direction;
                command.Parameters.Add(inner);
            }
            return command;
        }
    }
}
