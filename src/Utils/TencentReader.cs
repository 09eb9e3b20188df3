/*
 * Speaks a word by fetching an MPEG clip for it from a remote text-to-speech endpoint, caching the
 * clip on disk and playing the cached file. Read passes the local path returned by GetMpeg
 * straight to ReadMpeg, so playback always comes from a file, never from the network stream.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Net;
using System.Web;

namespace W.Client.Utils
{
    public class TencentReader
    {
        private static MediaPlayer read;
        /// <summary>
        /// 读
        /// </summary>
        public static void Read(string word)
        {
            ReadMpeg(GetMpeg(word));
        }
        /// <summary>
        /// 获得音频二进制
        /// </summary>
        public static string GetMpeg(string word)
        {
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "audio");
            string file = Path.Combine(filePath, word + ".mpga");

            // A cached clip is reused with no network request, and the word itself is used
            // unchanged as the file name.
            if (File.Exists(file))
            {
                return file;
            }
            Directory.CreateDirectory(filePath);

            string url = string.Format("https://fanyi.qq.com/api/tts?platform=PC_Website&lang=zh&text={0}", HttpUtility.UrlEncode(word));
            HttpWebRequest httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
            httpWebRequest.Accept = "audio/mpeg";
            httpWebRequest.ContentType = "audio/mpeg";
            httpWebRequest.Method = "GET";
            httpWebRequest.KeepAlive = true;

            // The response is requested before the try block, so a failed request returns before
            // any file is created.
            Stream httpWebReader = httpWebRequest.GetResponse().GetResponseStream();
            Stream stream = null;
            try
            {
                stream = new FileStream(file, FileMode.Create);
                byte[] readBytes = new byte[1024];
                int count = httpWebReader.Read(readBytes, 0, readBytes.Length);
                while (count > 0)
                {
                    stream.Write(readBytes, 0, count);
                    count = httpWebReader.Read(readBytes, 0, readBytes.Length);
                }
                return file;
            }
            catch (Exception)
            {
                // A failed copy deletes the partly written file, so a later call does not mistake
                // it for a cached clip.
                stream?.Close();
                File.Delete(file);
                throw;
            }
            finally
            {
                stream?.Close();
                httpWebReader.Close();
            }
        }
        /// <summary>
        /// 读mpeg
        /// </summary>
        public static void ReadMpeg(string filePath)
        {
            // Each call creates a new player and replaces the static reference, which keeps the
            // latest player reachable while it plays.
            read = new MediaPlayer();
            read.Open(new Uri(filePath));
            read.Play();
        }
    }
}
