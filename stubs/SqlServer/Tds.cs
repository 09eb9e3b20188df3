// Part of the Kingdee SQL Server stand-in: the TDS packet layer (messages split into packets of
// the negotiated size) and a writer for the few response tokens the stand-in sends.
using System;
using System.IO;
using System.Text;

namespace W.SqlServer
{
    public static class PacketType
    {
        public const byte SqlBatch = 0x01;
        public const byte Rpc = 0x03;
        public const byte Reply = 0x04;
        public const byte Attention = 0x06;
        public const byte Login7 = 0x10;
        public const byte PreLogin = 0x12;
    }

    /// <summary>
    /// Reads and writes whole TDS messages. Packet header: type, status (0x01 end of message,
    /// 0x08/0x10 reset connection), length (big-endian, header included), SPID (big-endian),
    /// packet id, window.
    /// </summary>
    public sealed class TdsStream
    {
        public const int HeaderSize = 8;
        public const byte EndOfMessage = 0x01;
        public const byte ResetConnection = 0x08;
        public const byte ResetConnectionSkipTran = 0x10;

        private readonly Stream stream;
        private readonly int spid;
        private readonly byte[] header = new byte[HeaderSize];

        public TdsStream(Stream stream, int spid)
        {
            this.stream = stream;
            this.spid = spid;
            PacketSize = 4096;
        }

        /// <summary>
        /// Largest packet sent, header included.
        /// </summary>
        public int PacketSize { get; set; }

        /// <summary>
        /// The next message, its packets joined; null when the client has closed the connection.
        /// status is the first packet's status (where the reset bits are).
        /// </summary>
        public byte[] ReadMessage(out byte type, out byte status)
        {
            type = 0;
            status = 0;
            var message = new MemoryStream();
            bool first = true;
            while (true)
            {
                if (!ReadFully(header, HeaderSize))
                {
                    return null;
                }
                int length = (header[2] << 8) | header[3];
                if (length < HeaderSize)
                {
                    throw new InvalidDataException("Bad TDS packet length " + length);
                }
                if (first)
                {
                    type = header[0];
                    status = header[1];
                    first = false;
                }
                var body = new byte[length - HeaderSize];
                if (!ReadFully(body, body.Length))
                {
                    return null;
                }
                message.Write(body, 0, body.Length);
                if ((header[1] & EndOfMessage) != 0)
                {
                    return message.ToArray();
                }
            }
        }

        /// <summary>
        /// Sends a message as packets of at most PacketSize bytes, the last one marked end of
        /// message.
        /// </summary>
        public void WriteMessage(byte type, byte[] payload)
        {
            int room = PacketSize - HeaderSize;
            int offset = 0;
            byte packetId = 1;
            do
            {
                int count = Math.Min(room, payload.Length - offset);
                bool last = offset + count >= payload.Length;
                int length = count + HeaderSize;
                var packet = new byte[length];
                packet[0] = type;
                packet[1] = last ? EndOfMessage : (byte)0;
                packet[2] = (byte)(length >> 8);
                packet[3] = (byte)length;
                packet[4] = (byte)(spid >> 8);
                packet[5] = (byte)spid;
                packet[6] = packetId++;
                packet[7] = 0;
                Buffer.BlockCopy(payload, offset, packet, HeaderSize, count);
                stream.Write(packet, 0, packet.Length);
                offset += count;
            }
            while (offset < payload.Length);
            stream.Flush();
        }

        private bool ReadFully(byte[] buffer, int count)
        {
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(buffer, done, count - done);
                if (n <= 0)
                {
                    return false;
                }
                done += n;
            }
            return true;
        }
    }

    /// <summary>
    /// Builds a token stream (little-endian, strings UTF-16LE) for one reply message.
    /// </summary>
    public sealed class TokenWriter
    {
        public const ushort DoneFinal = 0x00;
        public const ushort DoneMore = 0x01;
        public const ushort DoneError = 0x02;
        public const ushort DoneCount = 0x10;
        public const ushort DoneAttention = 0x20;

        public const ushort CmdSelect = 0xC1;

        /// <summary>
        /// Largest value sent as nvarchar(4000); longer values make the column nvarchar(max).
        /// </summary>
        public const int MaxShortBytes = 8000;

        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly MemoryStream buffer = new MemoryStream();

        public byte[] ToArray()
        {
            return buffer.ToArray();
        }

        public void Byte(int value)
        {
            buffer.WriteByte((byte)value);
        }

        public void UShort(int value)
        {
            Byte(value);
            Byte(value >> 8);
        }

        public void Int(int value)
        {
            UShort(value);
            UShort(value >> 16);
        }

        public void Long(long value)
        {
            Int((int)value);
            Int((int)(value >> 32));
        }

        public void Bytes(byte[] bytes)
        {
            buffer.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// B_VARCHAR: a byte count of characters, then UTF-16LE.
        /// </summary>
        public void BVarChar(string value)
        {
            value = Clip(value ?? "", 255);
            Byte(value.Length);
            Bytes(Encoding.Unicode.GetBytes(value));
        }

        /// <summary>
        /// US_VARCHAR: a ushort count of characters, then UTF-16LE.
        /// </summary>
        public void UsVarChar(string value)
        {
            value = Clip(value ?? "", 4000);
            UShort(value.Length);
            Bytes(Encoding.Unicode.GetBytes(value));
        }

        /// <summary>
        /// A token with a ushort length ahead of its body.
        /// </summary>
        public void Token(byte token, TokenWriter body)
        {
            byte[] bytes = body.ToArray();
            Byte(token);
            UShort(bytes.Length);
            Bytes(bytes);
        }

        public void LoginAck(string programName)
        {
            var body = new TokenWriter();
            body.Byte(1);
            body.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            body.BVarChar(programName);
            body.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            Token(0xAD, body);
        }

        public void EnvChange(int type, string newValue, string oldValue)
        {
            var body = new TokenWriter();
            body.Byte(type);
            body.BVarChar(newValue);
            body.BVarChar(oldValue);
            Token(0xE3, body);
        }

        /// <summary>
        /// ENVCHANGE SQL collation (type 7): the new value as B_VARBYTE, no old value. Without it
        /// SqlClient has no default collation for the strings it sends.
        /// </summary>
        public void EnvChangeCollation()
        {
            var body = new TokenWriter();
            body.Byte(7);
            body.Byte(Collation.Length);
            body.Bytes(Collation);
            body.Byte(0);
            Token(0xE3, body);
        }

        public void Error(int number, string message, string serverName)
        {
            var body = new TokenWriter();
            body.Int(number);
            body.Byte(1);
            body.Byte(16);
            body.UsVarChar(message);
            body.BVarChar(serverName);
            body.BVarChar("");
            body.Int(1);
            Token(0xAA, body);
        }

        /// <summary>
        /// DONE: status, current command, row count (TDS 7.2 and later: 8 bytes).
        /// </summary>
        public void Done(ushort status, ushort command, long rowCount)
        {
            Byte(0xFD);
            UShort(status);
            UShort(command);
            Long(rowCount);
        }

        /// <summary>
        /// COLMETADATA with every column nullable nvarchar: nvarchar(4000), or nvarchar(max)
        /// where isLong[i] is set.
        /// </summary>
        public void ColumnMetadata(string[] names, bool[] isLong)
        {
            Byte(0x81);
            UShort(names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                Int(0);
                UShort(0x0001);
                Byte(0xE7);
                UShort(isLong[i] ? 0xFFFF : MaxShortBytes);
                Bytes(Collation);
                BVarChar(names[i]);
            }
        }

        /// <summary>
        /// ROW: each value UTF-16LE with a ushort byte count (0xFFFF for NULL), or for an
        /// nvarchar(max) column as PLP: total length, chunks, a zero terminator.
        /// </summary>
        public void Row(string[] values, bool[] isLong)
        {
            Byte(0xD1);
            for (int i = 0; i < values.Length; i++)
            {
                byte[] bytes = values[i] == null ? null : Encoding.Unicode.GetBytes(values[i]);
                if (isLong[i])
                {
                    if (bytes == null)
                    {
                        Long(-1);
                        continue;
                    }
                    Long(bytes.Length);
                    if (bytes.Length > 0)
                    {
                        Int(bytes.Length);
                        Bytes(bytes);
                    }
                    Int(0);
                }
                else if (bytes == null)
                {
                    UShort(0xFFFF);
                }
                else
                {
                    UShort(bytes.Length);
                    Bytes(bytes);
                }
            }
        }

        private static string Clip(string value, int length)
        {
            return value.Length <= length ? value : value.Substring(0, length);
        }
    }
}
