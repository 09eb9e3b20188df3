// Stand-in for HslCommunication.LogNet.LogNetSingle (no registry serves HslCommunication): a
// log that appends lines to one file, as W.Client's websocket window uses it.
using System;
using System.IO;
using System.Text;

namespace HslCommunication.LogNet
{
    /// <summary>
    /// Appends each log line to one UTF-8 text file, e.g.
    /// "2024-01-31 08:15:02.123 [INFO] WebSocket server listening on port 1883".
    /// An empty or null path writes nowhere (W.Client passes "").
    /// </summary>
    public class LogNetSingle : ILogNet
    {
        private readonly string filePath;
        private readonly object fileLock = new object();

        public LogNetSingle(string filePath)
        {
            this.filePath = filePath;
        }

        public void WriteInfo(string text)
        {
            Write("INFO", text);
        }

        public void WriteError(string text)
        {
            Write("ERROR", text);
        }

        private void Write(string level, string text)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + text + Environment.NewLine;
            lock (fileLock)
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
                Directory.CreateDirectory(folder);
                File.AppendAllText(filePath, line, Encoding.UTF8);
            }
        }
    }
}
