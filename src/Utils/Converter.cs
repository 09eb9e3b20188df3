using System;

namespace W.Client.Utils
{
    public static class Converter
    {
        /// <summary>
        /// Converts a value read from a table or a setting; null, DBNull and an empty string give
        /// default(T), which is null for a nullable type.
        /// </summary>
        public static T Convert<T>(object value)
        {
            if (value == null || value == DBNull.Value || (value is string s && s.Length == 0 && typeof(T) != typeof(string)))
            {
                return default(T);
            }
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type == typeof(bool) && value is string text)
            {
                return (T)(object)(text == "1" || (text != "0" && bool.Parse(text)));
            }
            return (T)System.Convert.ChangeType(value, type);
        }
    }
}
