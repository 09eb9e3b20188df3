// Stand-in for ODP.NET's OracleDataAdapter (Oracle.ManagedDataAccess): fills DataTables and
// DataSets from an OracleCommand on the MariaDB stand-in database.
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    /// <summary>
    /// Fill(DataTable) and Fill(DataSet) come from DbDataAdapter: they read through
    /// OracleDataReader, so column names are upper case. A closed connection is opened for the
    /// fill and closed again.
    /// </summary>
    public sealed class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter()
        {
        }

        public OracleDataAdapter(OracleCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OracleDataAdapter(string selectCommandText, OracleConnection connection)
            : this(new OracleCommand(selectCommandText, connection))
        {
        }
    }
}
