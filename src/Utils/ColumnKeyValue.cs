namespace W.Client.Utils
{
    /// <summary>
    /// 表格列：列名、绑定字段和宽度（0 隐藏，-1 占满剩余宽度）
    /// </summary>
    public class ColumnKeyValue
    {
        public string ColumnName { get; set; }
        public string ColumnText { get; set; }
        public double ColumnWidth { get; set; } = -1;

        public ColumnKeyValue(string name, string text)
        {
            ColumnName = name;
            ColumnText = text;
        }
    }
}
