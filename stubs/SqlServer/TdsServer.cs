// Stand-in for SQL Server, not a database engine: it speaks enough TDS 7.4 for
// System.Data.SqlClient (login, SQL batches, RPC to sp_executesql and to stored procedures by
// name) and keeps its data in one in-memory SQLite database for the life of the process, whatever
// the catalog. Batches run in SQLite as they are; "CREATE PROCEDURE name @params AS <select>"
// stores the body under that name. Every result column goes back as nullable NVARCHAR.
// Run: SqlServerStandIn PORT [SCRIPT.sql ...]  (port 0 = any free port; scripts split at GO lines)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public class TdsServer : IDisposable
    {
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly byte[] PreloginReply = {
            0x00, 0x00, 0x1A, 0x00, 0x06, 0x01, 0x00, 0x20, 0x00, 0x01, 0x02, 0x00, 0x21, 0x00, 0x01,
            0x03, 0x00, 0x22, 0x00, 0x04, 0x04, 0x00, 0x26, 0x00, 0x01, 0xFF,
            0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00, 0x02, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        private static readonly Regex CreateProcedure = new Regex(
            @"^\s*CREATE\s+PROC(?:EDURE)?\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?(.*?)\bAS\b(.*)$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private readonly TcpListener listener;
        private readonly SqliteConnection database = new SqliteConnection("Data Source=:memory:");
        private readonly Dictionary<string, string> procedures = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public int Port { get; }

        public TdsServer(int port, params string[] scriptFiles)
        {
            database.Open();
            foreach (string file in scriptFiles)
                RunScript(File.ReadAllText(file));
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            using (TdsServer server = new TdsServer(int.Parse(args[0]), args[1..]))
            {
                Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + server.Port);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        /// <summary>
        /// Runs a script batch by batch, split at each line that holds only GO.
        /// </summary>
        public void RunScript(string script)
        {
            foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (batch.Trim().Length > 0)
                    Run(batch, new Dictionary<string, object>(), new BinaryWriter(Stream.Null));
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                byte type;
                byte[] message;
                try
                {
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        MemoryStream reply = new MemoryStream();
                        BinaryWriter writer = new BinaryWriter(reply);
                        if (type == 0x12)
                            writer.Write(PreloginReply);
                        else if (type == 0x10)
                            WriteLoginAck(writer);
                        else if (type == 0x06)
                            WriteDone(writer, 0x20, 0, 0);
                        else
                            Execute(type, message, writer);
                        WritePackets(stream, reply.ToArray());
                    }
                }
                catch (IOException) { }
            }
        }

        /// <summary>
        /// Reads the packets of one request up to the one whose status has the end bit.
        /// </summary>
        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFully(stream, header))
                    return null;
                type = header[0];
                byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadFully(stream, payload))
                    return null;
                message.Write(payload);
            } while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int count = stream.Read(buffer, read, buffer.Length - read);
                if (count == 0)
                    return false;
                read += count;
            }
            return true;
        }

        private static void WritePackets(Stream stream, byte[] data)
        {
            const int maxPayload = 4096 - 8;
            byte packetId = 1;
            int offset = 0;
            do
            {
                int length = Math.Min(maxPayload, data.Length - offset);
                bool last = offset + length == data.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = packetId++;
                Array.Copy(data, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            } while (offset < data.Length);
        }

        private static void WriteLoginAck(BinaryWriter writer)
        {
            writer.Write((byte)0xE3);
            writer.Write((ushort)8);
            writer.Write((byte)7);
            writer.Write((byte)5);
            writer.Write(Collation);
            writer.Write((byte)0);

            const string program = "SqlServerStandIn";
            writer.Write((byte)0xAD);
            writer.Write((ushort)(1 + 4 + 1 + program.Length * 2 + 4));
            writer.Write(new byte[] { 0x01, 0x74, 0x00, 0x00, 0x04 });
            WriteBVarChar(writer, program);
            writer.Write(new byte[] { 0x0F, 0x00, 0x07, 0xD0 });
            WriteDone(writer, 0, 0, 0);
        }

        /// <summary>
        /// Answers a SQL batch (0x01) or an RPC (0x03); an error of any kind goes back as an
        /// ERROR token in place of the results.
        /// </summary>
        private void Execute(byte type, byte[] message, BinaryWriter writer)
        {
            MemoryStream results = new MemoryStream();
            try
            {
                BinaryReader reader = new BinaryReader(new MemoryStream(message));
                reader.BaseStream.Position = reader.ReadUInt32();
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                string sql;
                if (type == 0x01)
                {
                    sql = Encoding.Unicode.GetString(reader.ReadBytes(message.Length - (int)reader.BaseStream.Position));
                }
                else if (type == 0x03)
                {
                    sql = ReadRpc(reader, parameters);
                }
                else
                {
                    // Requests other than a batch or an RPC, such as transaction manager requests,
                    // come back as an error, where SQL Server would carry them out.
                    throw new NotSupportedException("Request type not supported: " + type);
                }
                Run(sql, parameters, new BinaryWriter(results));
                writer.Write(results.ToArray());
            }
            catch (Exception ex)
            {
                WriteError(writer, ex.Message);
            }
        }

        /// <summary>
        /// Reads an RPC and gives the statement to run: @stmt of sp_executesql, or the body of a
        /// stored procedure. The named parameters go into parameters.
        /// </summary>
        private string ReadRpc(BinaryReader reader, Dictionary<string, object> parameters)
        {
            int nameLength = reader.ReadUInt16();
            string procedure = null;
            if (nameLength == 0xFFFF)
            {
                int procId = reader.ReadUInt16();
                // Only special procedure id 10, sp_executesql, is taken; SQL Server also accepts
                // the other ids, such as those of sp_prepare and sp_execute.
                if (procId != 10)
                    throw new NotSupportedException("Procedure id not supported: " + procId);
            }
            else
            {
                procedure = Encoding.Unicode.GetString(reader.ReadBytes(nameLength * 2));
            }
            reader.ReadUInt16();

            List<object> unnamed = new List<object>();
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                string name = Encoding.Unicode.GetString(reader.ReadBytes(reader.ReadByte() * 2));
                // The status flags are skipped, so an output parameter is read as an input and no
                // value comes back for it, unlike SQL Server.
                reader.ReadByte();
                object value = ReadValue(reader);
                if (name.Length == 0)
                    unnamed.Add(value);
                else
                    parameters[name] = value;
            }

            if (procedure == null)
                return (string)unnamed[0];
            string body;
            // The parameter list declared in CREATE PROCEDURE was dropped when the body was
            // stored, so the RPC's names go straight to SQLite. No defaults are filled in and no
            // names or types are checked, as SQL Server would do.
            if (!procedures.TryGetValue(procedure, out body))
                throw new InvalidOperationException("Could not find stored procedure '" + procedure + "'.");
            return body;
        }

        private static object ReadValue(BinaryReader reader)
        {
            byte type = reader.ReadByte();
            switch (type)
            {
                case 0xE7:
                    int maxLength = reader.ReadUInt16();
                    reader.ReadBytes(5);
                    if (maxLength != 0xFFFF)
                    {
                        int length = reader.ReadUInt16();
                        return length == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(length));
                    }
                    if (reader.ReadUInt64() == ulong.MaxValue)
                        return null;
                    MemoryStream text = new MemoryStream();
                    for (uint chunk = reader.ReadUInt32(); chunk != 0; chunk = reader.ReadUInt32())
                        text.Write(reader.ReadBytes((int)chunk));
                    return Encoding.Unicode.GetString(text.ToArray());
                case 0x63:
                    reader.ReadUInt32();
                    reader.ReadBytes(5);
                    uint textLength = reader.ReadUInt32();
                    return textLength == uint.MaxValue ? null : Encoding.Unicode.GetString(reader.ReadBytes((int)textLength));
                case 0x26:
                case 0x6D:
                case 0x68:
                    reader.ReadByte();
                    byte[] bytes = reader.ReadBytes(reader.ReadByte());
                    if (bytes.Length == 0)
                        return null;
                    if (type == 0x6D)
                        return bytes.Length == 4 ? BitConverter.ToSingle(bytes) : BitConverter.ToDouble(bytes);
                    Array.Resize(ref bytes, 8);
                    return BitConverter.ToInt64(bytes);
                default:
                    // Types beyond NVARCHAR, NTEXT, integers, floats and bits, such as DECIMAL or
                    // DATETIME, are refused here, though SQL Server takes them.
                    throw new NotSupportedException("Parameter type not supported: 0x" + type.ToString("X2"));
            }
        }

        /// <summary>
        /// Stores a procedure, or runs the statement in SQLite and writes its result sets and the
        /// count of changed rows.
        /// </summary>
        private void Run(string sql, Dictionary<string, object> parameters, BinaryWriter writer)
        {
            Match create = CreateProcedure.Match(sql);
            lock (database)
            {
                if (create.Success)
                {
                    // A second CREATE PROCEDURE with a name already stored replaces the body
                    // silently, whereas SQL Server reports that the object already exists.
                    procedures[create.Groups[1].Value] = create.Groups[3].Value.Trim();
                    WriteDone(writer, 0, 0, 0);
                    return;
                }
                using (SqliteCommand command = database.CreateCommand())
                {
                    command.CommandText = sql;
                    foreach (KeyValuePair<string, object> parameter in parameters)
                        command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount > 0)
                                WriteResultSet(writer, reader);
                        } while (reader.NextResult());
                        int changed = reader.RecordsAffected;
                        WriteDone(writer, (ushort)(changed >= 0 ? 0x10 : 0), 0, Math.Max(changed, 0));
                    }
                }
            }
        }

        private static void WriteResultSet(BinaryWriter writer, SqliteDataReader reader)
        {
            writer.Write((byte)0x81);
            writer.Write((ushort)reader.FieldCount);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                writer.Write(0u);
                // SQL Server describes each column with its own type. Here every column is a
                // 4000-character NVARCHAR and each value is its invariant-culture text, so callers
                // get strings even for numbers.
                writer.Write((ushort)0x0009);
                writer.Write((byte)0xE7);
                writer.Write((ushort)8000);
                writer.Write(Collation);
                WriteBVarChar(writer, reader.GetName(i));
            }
            long rows = 0;
            while (reader.Read())
            {
                writer.Write((byte)0xD1);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (reader.IsDBNull(i))
                    {
                        writer.Write((ushort)0xFFFF);
                        continue;
                    }
                    byte[] value = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture));
                    writer.Write((ushort)value.Length);
                    writer.Write(value);
                }
                rows++;
            }
            WriteDone(writer, 0x11, 0xC1, rows);
        }

        private static void WriteDone(BinaryWriter writer, ushort status, ushort command, long count)
        {
            writer.Write((byte)0xFD);
            writer.Write(status);
            writer.Write(command);
            writer.Write(count);
        }

        private static void WriteError(BinaryWriter writer, string message)
        {
            const string server = "SqlServerStandIn";
            writer.Write((byte)0xAA);
            writer.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4));
            // Every error goes out as number 50000, state 1, severity 16, with the message of
            // SQLite or of this class, whereas SQL Server sends the real error number and text.
            writer.Write(50000);
            writer.Write((byte)1);
            writer.Write((byte)16);
            writer.Write((ushort)message.Length);
            writer.Write(Encoding.Unicode.GetBytes(message));
            WriteBVarChar(writer, server);
            writer.Write((byte)0);
            writer.Write(1);
            WriteDone(writer, 0x02, 0, 0);
        }

        private static void WriteBVarChar(BinaryWriter writer, string text)
        {
            writer.Write((byte)text.Length);
            writer.Write(Encoding.Unicode.GetBytes(text));
        }
    }
}
