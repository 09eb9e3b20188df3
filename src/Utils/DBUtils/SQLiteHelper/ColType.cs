using System;

namespace W.Client.Utils.DBUtils.SQLiteHelper
{
    /// <summary>
    /// Values run from 0 (Text) to 4 (BLOB) in declaration order; reordering changes stored
    /// numbers.
    /// </summary>
    public enum ColType
    {
        /// <summary>
        /// 列类型：TEXT 字符串
        /// </summary>
        Text,
        /// <summary>
        /// 列类型：DATETIEM 日期时间 yyyy-mm-dd HH:mm:ss
        /// </summary>
        DateTime,
        /// <summary>
        /// 列类型：INTEGER 整数
        /// </summary>
        Integer,
        /// <summary>
        /// 列类型：DECIMAL-浮点数
        /// </summary>
        Decimal,
        /// <summary>
        /// 列类型：BLOB 二进制字符串
        /// </summary>
        BLOB
    }
}
