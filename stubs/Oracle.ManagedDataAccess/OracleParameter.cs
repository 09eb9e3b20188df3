// Stand-in for ODP.NET's OracleParameter (Oracle.ManagedDataAccess): a value bound to a
// statement run on the MariaDB stand-in database.
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    /// <summary>
    /// Parameters bind by position, as ODP.NET does by default (BindByName false): the n-th
    /// parameter fills the n-th <c>?</c> placeholder, whatever its name.
    /// </summary>
    public sealed class OracleParameter : DbParameter
    {
        private string parameterName = string.Empty;
        private string sourceColumn = string.Empty;

        public OracleParameter()
        {
            Direction = ParameterDirection.Input;
            DbType = DbType.Object;
        }

        public OracleParameter(string parameterName, object value) : this()
        {
            ParameterName = parameterName;
            Value = value;
        }

        public override DbType DbType { get; set; }

        public override ParameterDirection Direction { get; set; }

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return parameterName; }
            set { parameterName = value ?? string.Empty; }
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get { return sourceColumn; }
            set { sourceColumn = value ?? string.Empty; }
        }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; }

        public override object Value { get; set; }

        public override void ResetDbType()
        {
            DbType = DbType.Object;
        }
    }
}
