/*
 * Exposes settings from the config file's appSettings, with each property reading its key again
 * through ConfigurationManager every time it is accessed.
 */
using System;
using System.Configuration;

namespace W.Client.Utils
{
    public class Constant
    {

        public static string BaseUrl => ConfigurationManager.AppSettings["server.url"];

        public static bool UpdateCheck => Converter.Convert<bool>(ConfigurationManager.AppSettings["Update.Check"]);

        /// <summary>
        /// Only the exact string "1" turns debug on; "true", any other value or a missing key gives
        /// false.
        /// </summary>
        public static bool Debug => ConfigurationManager.AppSettings["Debug"] == "1";

        public static bool NeedServer => bool.Parse(ConfigurationManager.AppSettings["NeedServer"]);
    }
}
