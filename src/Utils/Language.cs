using System.Globalization;
using System.Resources;

namespace W.Client.Utils
{
    /// <summary>
    /// 多语言文本：读取 Resources/Lang.resx 中的 Lang.* 文本
    /// </summary>
    public static class Language
    {
        private static readonly ResourceManager Resource = new ResourceManager("W.Client.Resources.Lang", typeof(Language).Assembly);

        /// <summary>
        /// Returns the text of the key, or the key itself when there is none. An argument that is
        /// itself a Lang.* key is translated before it is put into the text.
        /// </summary>
        public static string Get(string key, params string[] args)
        {
            string text = TryGet(key);
            if (args == null || args.Length == 0)
            {
                return text;
            }
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                values[i] = args[i] != null && args[i].StartsWith("Lang.") ? TryGet(args[i]) : args[i];
            }
            return string.Format(text, values);
        }

        public static string TryGet(string key)
        {
            return Resource.GetString(key, CultureInfo.InvariantCulture) ?? key;
        }
    }
}
