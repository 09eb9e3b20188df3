using System;
using System.IO;

namespace W.Core
{
    /// <summary>
    /// 日志：追加到程序目录下的 log.txt
    /// </summary>
    public class Loger
    {
        private static readonly object Lock = new object();

        public static void Log(string message)
        {
            lock (Lock)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
            }
        }
    }
}
