namespace W.Client.Models
{
    /// <summary>
    /// 下拉项：整数值和显示名称
    /// </summary>
    public class IntEntry
    {
        public int? Value { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// 下拉项：字符串值和显示名称
    /// </summary>
    public class StringEntry
    {
        public string Value { get; set; }
        public string Name { get; set; }
    }
}
