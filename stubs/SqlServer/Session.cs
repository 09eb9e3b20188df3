// Part of the Kingdee SQL Server stand-in: one client connection. Answers PRELOGIN (no
// encryption) and LOGIN7 (opening a MariaDB connection to the database the login names), runs
// SQL batches on MariaDB (after Rewrite) and sends the results back as nvarchar text.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

namespace W.SqlServer
{
    public sealed class Session
    {
        private const string ServerName = "W.SqlServer";
        private const int OtherError = 50000;

        private readonly TcpClient client;
        private readonly string connectionString;
        private readonly int spid;
        private TdsStream tds;
        private MySqlConnection mysql;
        private string database;

        public Session(TcpClient client, string connectionString, int spid)
        {
            this.client = client;
            this.connectionString = connectionString;
            this.spid = spid;
        }

        public void Run()
        {
            try
            {
                client.NoDelay = true;
                tds = new TdsStream(client.GetStream(), spid);
                while (true)
                {
                    byte type;
                    byte status;
                    byte[] message = tds.ReadMessage(out type, out status);
                    if (message == null)
                    {
                        break;
                    }
                    if (type == PacketType.PreLogin)
                    {
                        tds.WriteMessage(PacketType.Reply, PreLoginReply());
                    }
                    else if (type == PacketType.Login7)
                    {
                        if (!Login(message))
                        {
                            break;
                        }
                    }
                    else if (type == PacketType.Attention)
                    {
                        var tokens = new TokenWriter();
                        tokens.Done(TokenWriter.DoneAttention, 0, 0);
                        tds.WriteMessage(PacketType.Reply, tokens.ToArray());
                    }
                    else if (type == PacketType.SqlBatch && mysql != null)
                    {
                        if ((status & (TdsStream.ResetConnection | TdsStream.ResetConnectionSkipTran)) != 0)
                        {
                            Reset();
                        }
                        tds.WriteMessage(PacketType.Reply, Batch(message));
                    }
                    else
                    {
                        // SQL Server runs RPC requests, which carry parameterized commands and
                        // stored procedure calls; here they get error 50000.
                        string what = type == PacketType.Rpc ? "RPC requests (parameterized commands, stored procedures)"
                            : type == PacketType.SqlBatch ? "SQL batches before login" : "TDS message type 0x" + type.ToString("X2");
                        tds.WriteMessage(PacketType.Reply, Failure(OtherError, "The SQL Server stand-in does not support " + what + "."));
                    }
                }
            }
            catch (IOException)
            {
                // The client went away.
            }
            catch (SocketException)
            {
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("spid " + spid + ": " + ex);
            }
            finally
            {
                if (mysql != null)
                {
                    mysql.Dispose();
                }
                client.Close();
            }
        }

        /// <summary>
        /// PRELOGIN answer: option table (token, big-endian offset and length), then the data:
        /// VERSION, ENCRYPTION = not supported, INSTOPT = ok, THREADID, MARS = off.
        /// </summary>
        private byte[] PreLoginReply()
        {
            // ENCRYPTION answers "not supported", so no TLS is ever set up; a client that demands
            // encryption cannot connect, where SQL Server would negotiate it.
            byte[][] options =
            {
                new byte[] { 15, 0, 0x07, 0xD0, 0, 0 },
                new byte[] { 0x02 },
                new byte[] { 0x00 },
                new byte[] { (byte)(spid >> 24), (byte)(spid >> 16), (byte)(spid >> 8), (byte)spid },
                new byte[] { 0x00 },
            };
            var reply = new TokenWriter();
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                reply.Byte(i);
                reply.Byte(offset >> 8);
                reply.Byte(offset);
                reply.Byte(options[i].Length >> 8);
                reply.Byte(options[i].Length);
                offset += options[i].Length;
            }
            reply.Byte(0xFF);
            foreach (byte[] option in options)
            {
                reply.Bytes(option);
            }
            return reply.ToArray();
        }

        /// <summary>
        /// LOGIN7: opens the MariaDB connection to the named database and answers LOGINACK, or an
        /// error (false: the connection is then closed).
        /// </summary>
        private bool Login(byte[] login)
        {
            int packetSize = login.Length >= 12 ? BitConverter.ToInt32(login, 8) : 0;
            // Only the user name and database are read. The password is never checked, unlike SQL
            // Server, and MariaDB is reached with the credentials in connectionString.
            string user = LoginString(login, 40);
            database = LoginString(login, 68);
            if (packetSize == 0)
            {
                packetSize = 4096;
            }
            packetSize = Math.Max(512, Math.Min(32767, packetSize));

            try
            {
                var builder = new MySqlConnectionStringBuilder(connectionString);
                builder.Database = database;
                builder.Pooling = false;
                builder.AllowUserVariables = true;
                builder.ConvertZeroDateTime = true;
                builder.TreatTinyAsBoolean = false;
                builder.GuidFormat = MySqlGuidFormat.None;
                mysql = new MySqlConnection(builder.ConnectionString);
                mysql.Open();
            }
            catch (Exception ex)
            {
                if (mysql != null)
                {
                    mysql.Dispose();
                    mysql = null;
                }
                Console.WriteLine("spid " + spid + ": login " + user + " to " + database + " failed: " + ex.Message);
                tds.WriteMessage(PacketType.Reply, Failure(Number(ex), ex.Message));
                return false;
            }

            var tokens = new TokenWriter();
            tokens.EnvChange(1, database == "" ? "master" : database, "master");
            tokens.EnvChangeCollation();
            tokens.LoginAck("Microsoft SQL Server");
            tokens.EnvChange(4, packetSize.ToString(CultureInfo.InvariantCulture), "4096");
            tokens.Done(TokenWriter.DoneFinal, 0, 0);
            tds.WriteMessage(PacketType.Reply, tokens.ToArray());
            tds.PacketSize = packetSize;
            Console.WriteLine("spid " + spid + ": login " + user + " to " + database + ", packet size " + packetSize);
            return true;
        }

        /// <summary>
        /// A pooled connection taken again: back to a fresh session on the login's database.
        /// </summary>
        private void Reset()
        {
            try
            {
                if (mysql.State != ConnectionState.Open)
                {
                    return;
                }
                mysql.ResetConnectionAsync().GetAwaiter().GetResult();
                if (database != "")
                {
                    mysql.ChangeDatabase(database);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("spid " + spid + ": reset failed: " + ex.Message);
            }
        }

        /// <summary>
        /// SQL batch: ALL_HEADERS (its length in its first 4 bytes), then the statement as
        /// UTF-16LE. Each result set becomes COLMETADATA, ROWs and DONE; without result sets a DONE
        /// carries the affected rows.
        /// </summary>
        private byte[] Batch(byte[] message)
        {
            int start = 0;
            if (message.Length >= 4)
            {
                int headers = BitConverter.ToInt32(message, 0);
                if (headers >= 4 && headers <= message.Length)
                {
                    start = headers;
                }
            }
            // Only TOP is translated. Any other T-SQL goes to MariaDB as written, so syntax that
            // MariaDB lacks gives an error where SQL Server would not.
            string sql = Rewrite.TopToLimit(Encoding.Unicode.GetString(message, start, message.Length - start));

            var tokens = new TokenWriter();
            bool pending = false;
            ushort pendingCommand = 0;
            long pendingCount = 0;
            try
            {
                if (mysql.State != ConnectionState.Open)
                {
                    mysql.Close();
                    mysql.Open();
                }
                int resultSets = 0;
                int affected;
                using (var command = new MySqlCommand(sql, mysql))
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount == 0)
                        {
                            continue;
                        }
                        var names = new string[reader.FieldCount];
                        var isLong = new bool[reader.FieldCount];
                        for (int i = 0; i < names.Length; i++)
                        {
                            names[i] = reader.GetName(i);
                        }
                        var rows = new List<string[]>();
                        while (reader.Read())
                        {
                            var row = new string[names.Length];
                            for (int i = 0; i < row.Length; i++)
                            {
                                row[i] = Text(reader.GetValue(i));
                                if (row[i] != null && row[i].Length * 2 > TokenWriter.MaxShortBytes)
                                {
                                    isLong[i] = true;
                                }
                            }
                            rows.Add(row);
                        }
                        if (pending)
                        {
                            tokens.Done(TokenWriter.DoneCount | TokenWriter.DoneMore, pendingCommand, pendingCount);
                        }
                        // Every column goes out as text whatever its MariaDB type, where SQL
                        // Server would send typed columns; the client reads strings.
                        tokens.ColumnMetadata(names, isLong);
                        foreach (string[] row in rows)
                        {
                            tokens.Row(row, isLong);
                        }
                        pending = true;
                        pendingCommand = TokenWriter.CmdSelect;
                        pendingCount = rows.Count;
                        resultSets++;
                    }
                    while (reader.NextResult());
                    affected = reader.RecordsAffected;
                }
                if (resultSets == 0 || affected > 0)
                {
                    if (pending)
                    {
                        tokens.Done(TokenWriter.DoneCount | TokenWriter.DoneMore, pendingCommand, pendingCount);
                    }
                    pending = true;
                    pendingCommand = 0;
                    pendingCount = Math.Max(affected, 0);
                }
                tokens.Done(TokenWriter.DoneCount, pendingCommand, pendingCount);
            }
            catch (Exception ex)
            {
                Console.WriteLine("spid " + spid + ": " + ex.Message + " in: " + sql);
                if (pending)
                {
                    tokens.Done(TokenWriter.DoneCount | TokenWriter.DoneMore, pendingCommand, pendingCount);
                }
                tokens.Error(Number(ex), ex.Message, ServerName);
                tokens.Done(TokenWriter.DoneError, 0, 0);
            }
            return tokens.ToArray();
        }

        private static byte[] Failure(int number, string message)
        {
            var tokens = new TokenWriter();
            tokens.Error(number, message, ServerName);
            tokens.Done(TokenWriter.DoneError, 0, 0);
            return tokens.ToArray();
        }

        private static int Number(Exception ex)
        {
            var mysqlException = ex as MySqlException;
            return mysqlException != null && mysqlException.Number > 0 ? mysqlException.Number : OtherError;
        }

        /// <summary>
        /// A string of the LOGIN7 offset/length table: offset and length (in characters) as
        /// little-endian ushorts at position at, both counted from the start of LOGIN7.
        /// </summary>
        private static string LoginString(byte[] login, int at)
        {
            if (login.Length < at + 4)
            {
                return "";
            }
            int offset = login[at] | (login[at + 1] << 8);
            int length = login[at + 2] | (login[at + 3] << 8);
            if (length == 0 || offset + length * 2 > login.Length)
            {
                return "";
            }
            return Encoding.Unicode.GetString(login, offset, length * 2);
        }

        /// <summary>
        /// A value as the text sent to the client: dates yyyy-MM-dd HH:mm:ss(.fff), numbers in
        /// the invariant culture; null for NULL.
        /// </summary>
        private static string Text(object value)
        {
            if (value == null || value is DBNull)
            {
                return null;
            }
            if (value is string)
            {
                return (string)value;
            }
            if (value is DateTime)
            {
                var date = (DateTime)value;
                string format = date.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff";
                return date.ToString(format, CultureInfo.InvariantCulture);
            }
            if (value is TimeSpan)
            {
                return ((TimeSpan)value).ToString("c", CultureInfo.InvariantCulture);
            }
            if (value is bool)
            {
                return (bool)value ? "1" : "0";
            }
            if (value is byte[])
            {
                return "0x" + Convert.ToHexString((byte[])value);
            }
            var formattable = value as IFormattable;
            if (formattable != null)
            {
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }
    }
}
