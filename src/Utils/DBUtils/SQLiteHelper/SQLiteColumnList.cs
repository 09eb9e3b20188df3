using System.Collections.Generic;

namespace W.Client.Utils.DBUtils.SQLiteHelper
{
    /// <summary>
    /// 字段列表：字段名和字段类型
    /// </summary>
    public class SQLiteColumnList : Dictionary<string, ColType>
    {
    }
}
