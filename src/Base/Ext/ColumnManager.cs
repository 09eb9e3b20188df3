using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;

namespace W.Client.Ext
{
    /// <summary>
    /// 表格列设置：DataGrid 上的附加属性 Id 指明它的列设置保存在哪个键下
    /// </summary>
    public static class ColumnManager
    {
        public static readonly DependencyProperty IdProperty =
            DependencyProperty.RegisterAttached("Id", typeof(string), typeof(ColumnManager), new PropertyMetadata(null));

        public static string GetId(DependencyObject obj)
        {
            return (string)obj.GetValue(IdProperty);
        }

        public static void SetId(DependencyObject obj, string value)
        {
            obj.SetValue(IdProperty, value);
        }
    }

    /// <summary>
    /// 保存的列设置：表格 Id 到它显示的列
    /// </summary>
    [DataContract]
    public class ColumnSettingModel
    {
        [DataMember]
        public Dictionary<string, List<Column>> Setting { get; set; } = new Dictionary<string, List<Column>>();
    }

    [DataContract]
    public class Column
    {
        [DataMember]
        public string Header { get; set; }
    }
}
