/*
 * Attribute allowed once per enum field, holding a name, description, type string and memo that
 * are set only in the constructor and exposed read-only.
 */
using System;

namespace W.Client.Utils.DBUtils
{
    /// <summary>
    /// 枚举扩展属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        //枚举名称
        private string name;
        //枚举描述
        private string description;

        //枚举类型
        private string type;

        private string memo;

        //枚举名称
        public string Name
        {
            get { return name; }
        }

        //枚举描述
        public string Description
        {
            get { return description; }
        }

        //枚举类型
        public string Type
        {
            get { return type; }
        }

        public string Memo
        {
            get { return memo; }
        }

        /// <summary>
        /// Form for fields without a memo: Memo then reads as an empty string rather than null.
        /// </summary>
        public EnumDescriptionAttribute(string name, string description, string type)
        {
            this.name = name;
            this.description = description;
            this.type = type;
            this.memo = "";
        }

        /// <summary>
        /// Arguments are stored as given, so a null passed here stays null in the matching
        /// property.
        /// </summary>
        public EnumDescriptionAttribute(string name, string description, string type, string memo)
        {
            this.name = name;
            this.description = description;
            this.type = type;
            this.memo = memo;
        }
    }
}
