// Stand-in for the company's backend server (server.url): listens on 127.0.0.1 and answers the
// program's POST requests (see Handlers) from the MariaDB stand-in database.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace W.Server
{
    public static class Program
    {
        private const string DefaultConnectionString = "Data Source=127.0.0.1:3307/jnetwlms;User Id=root;Password=";

        /// <summary>
        /// Arguments: [port] [connection string]. Without them the environment variables
        /// WCLIENT_SERVER_PORT and WCLIENT_SERVER_DB are read, then 8085 and the local jnetwlms.
        /// </summary>
        public static int Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("WCLIENT_SERVER_PORT");
            if (string.IsNullOrEmpty(port))
            {
                port = "8085";
            }
            string connectionString = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("WCLIENT_SERVER_DB");
            if (string.IsNullOrEmpty(connectionString))
            {
                connectionString = DefaultConnectionString;
            }

            var handlers = new Handlers(new Database(connectionString));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Listening on http://127.0.0.1:" + port + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                Task.Run(() => Serve(handlers, context));
            }
        }

        private static void Serve(Handlers handlers, HttpListenerContext context)
        {
            Reply reply;
            try
            {
                if (context.Request.HttpMethod != "POST")
                {
                    reply = Reply.Error("Only POST is served, not " + context.Request.HttpMethod);
                }
                else
                {
                    string body = ReadBody(context.Request);
                    reply = handlers.Handle(context.Request.Url.AbsolutePath, body);
                }
            }
            catch (Exception ex)
            {
                reply = Reply.Error(ex.Message);
            }

            try
            {
                byte[] bytes = reply.ToJson();
                context.Response.StatusCode = 200;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Could not answer: " + ex.Message);
            }
        }

        /// <summary>
        /// The request body as text; a body sent with Content-Encoding gzip is decompressed first.
        /// </summary>
        private static string ReadBody(HttpListenerRequest request)
        {
            Stream stream = request.InputStream;
            string encoding = request.Headers["Content-Encoding"];
            if (encoding != null && encoding.Trim().Equals("gzip", StringComparison.OrdinalIgnoreCase))
            {
                stream = new GZipStream(stream, CompressionMode.Decompress);
            }
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }

    /// <summary>
    /// An answer: {"status":"success" or "error","message":...,"data":...}.
    /// </summary>
    public sealed class Reply
    {
        private static readonly JsonWriterOptions Options = new JsonWriterOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        private readonly string status;
        private readonly string message;
        private readonly object data;

        private Reply(string status, string message, object data)
        {
            this.status = status;
            this.message = message;
            this.data = data;
        }

        public static Reply Success(object data)
        {
            return new Reply("success", null, data);
        }

        public static Reply Error(string message)
        {
            return new Reply("error", message, null);
        }

        public byte[] ToJson()
        {
            using (var buffer = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(buffer, Options))
                {
                    writer.WriteStartObject();
                    writer.WriteString("status", status);
                    writer.WriteString("message", message);
                    writer.WritePropertyName("data");
                    JsonValues.Write(writer, data);
                    writer.WriteEndObject();
                }
                return buffer.ToArray();
            }
        }
    }
}
