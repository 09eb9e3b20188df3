// Stand-in for the company's Kingdee SQL Server databases: listens on 127.0.0.1 for TDS clients
// (System.Data.SqlClient) and serves each connection on its own thread (see Session).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace W.SqlServer
{
    public static class Program
    {
        private const string DefaultConnectionString = "Server=127.0.0.1;Port=3307;User ID=root;Password=";

        private static int lastSpid = 50;

        /// <summary>
        /// Arguments: [port] [MySqlConnector connection string, without the database]. Without them
        /// the environment variables WCLIENT_SQLSERVER_PORT and WCLIENT_SQLSERVER_DB are read, then
        /// 14330 and the local MariaDB on port 3307. The database is the one each login names.
        /// </summary>
        public static int Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("WCLIENT_SQLSERVER_PORT");
            if (string.IsNullOrEmpty(port))
            {
                port = "14330";
            }
            string connectionString = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("WCLIENT_SQLSERVER_DB");
            if (string.IsNullOrEmpty(connectionString))
            {
                connectionString = DefaultConnectionString;
            }

            var listener = new TcpListener(IPAddress.Loopback, int.Parse(port));
            listener.Start();
            Console.WriteLine("Listening on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                int spid = Interlocked.Increment(ref lastSpid);
                var session = new Session(client, connectionString, spid);
                var thread = new Thread(session.Run);
                thread.IsBackground = true;
                thread.Name = "spid " + spid;
                thread.Start();
            }
        }
    }
}
