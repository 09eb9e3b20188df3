/*
 * GZip helpers. Compress packs raw bytes into an in-memory gzip stream, and Decompress unpacks
 * gzip bytes and decodes them as UTF-8 text, reading 10 KB at a time.
 */
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;

namespace W.Client.Base.CommonUtils
{
    public class ZipUtil
    {
        public static readonly Encoding GZipEncoding = Encoding.UTF8;
        private const int SIZE = 1024*10;

        public static string Decompress(byte[] compressBuffer)
        {
            using (MemoryStream resultStream = new MemoryStream())
            {
                GZipStream gZipStream = new GZipStream(new MemoryStream(compressBuffer), CompressionMode.Decompress);
                int count = 0;
                byte[] buffer = new byte[SIZE];
                while ((count = gZipStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    resultStream.Write(buffer, 0, count);
                }
                gZipStream.Close();
                return GZipEncoding.GetString(resultStream.ToArray());
            }
        }


        public static MemoryStream Compress(byte[] buffer)
        {
            MemoryStream compressStream = new MemoryStream();
            // leaveOpen is true so that closing gStream writes the gzip trailer while
            // compressStream stays usable; its position is then at the end, so readers must rewind
            // or call ToArray.
            GZipStream gStream = new GZipStream(compressStream, CompressionMode.Compress, true);
            gStream.Write(buffer, 0, buffer.Length);
            gStream.Close();
            return compressStream;
        }


    }
}
