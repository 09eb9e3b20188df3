using System.Data;

namespace W.Client.Utils
{
    /// <summary>
    /// Options a query hands its table to: they add the bool IsSelected column that check-box
    /// columns bind to.
    /// </summary>
    public static class DataColumnUtils
    {
        public static void IsSelectedDefaultFalse(DataTable table)
        {
            AddIsSelected(table, false);
        }

        public static void IsSelectedDefaultTrue(DataTable table)
        {
            AddIsSelected(table, true);
        }

        private static void AddIsSelected(DataTable table, bool value)
        {
            if (!table.Columns.Contains("IsSelected"))
            {
                table.Columns.Add("IsSelected", typeof(bool)).DefaultValue = value;
            }
            foreach (DataRow row in table.Rows)
            {
                row["IsSelected"] = value;
            }
        }
    }
}
