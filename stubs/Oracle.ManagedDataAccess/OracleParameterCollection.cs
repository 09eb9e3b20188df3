// Stand-in for ODP.NET's OracleParameterCollection (Oracle.ManagedDataAccess): the parameters
// of an OracleCommand, in placeholder order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<OracleParameter> items = new List<OracleParameter>();

        internal OracleParameterCollection()
        {
        }

        public new OracleParameter this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override object SyncRoot
        {
            get { return ((ICollection)items).SyncRoot; }
        }

        public OracleParameter Add(OracleParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            items.Add(parameter);
            return parameter;
        }

        /// <summary>
        /// Adds an OracleParameter, or any other value as an unnamed parameter holding it.
        /// </summary>
        public override int Add(object value)
        {
            Add(AsParameter(value));
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear()
        {
            items.Clear();
        }

        public override bool Contains(object value)
        {
            return IndexOf(value) >= 0;
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return items.IndexOf(value as OracleParameter);
        }

        public override int IndexOf(string parameterName)
        {
            return items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            items.Insert(index, AsParameter(value));
        }

        public override void Remove(object value)
        {
            items.Remove(value as OracleParameter);
        }

        public override void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            RemoveAt(IndexOf(parameterName));
        }

        protected override DbParameter GetParameter(int index)
        {
            return items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index < 0)
            {
                throw new IndexOutOfRangeException("No parameter named " + parameterName);
            }
            return items[index];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            items[index] = AsParameter(value);
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            int index = IndexOf(parameterName);
            if (index < 0)
            {
                throw new IndexOutOfRangeException("No parameter named " + parameterName);
            }
            items[index] = AsParameter(value);
        }

        private static OracleParameter AsParameter(object value)
        {
            var parameter = value as OracleParameter;
            if (parameter != null)
            {
                return parameter;
            }
            if (value is DbParameter)
            {
                throw new ArgumentException("Only an OracleParameter belongs to an OracleParameterCollection.");
            }
            return new OracleParameter(null, value);
        }
    }
}
