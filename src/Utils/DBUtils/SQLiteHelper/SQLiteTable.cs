/*
 * Describes a database table by its name and its column list, both public fields that start empty
 * and can be set after construction.
 */
namespace W.Client.Utils.DBUtils.SQLiteHelper
{
    /// <summary>
    /// 数据表类
    /// </summary>
    public class SQLiteTable
    {
        /// <summary>
        /// 表名
        /// </summary>
        public string TableName = "";

        /// <summary>
        /// 字段列表
        /// </summary>
        public SQLiteColumnList Columns = new SQLiteColumnList();

        public SQLiteTable()
        {
        }

        /// <summary>
        /// Sets only the name; Columns keeps its empty initial list.
        /// </summary>
        public SQLiteTable(string name)
        {
            TableName = name;
        }
    }
}
