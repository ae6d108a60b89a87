// A stand-in for SQL Server, for these machines, where SQL Server can't be had. It is not SQL
// Server: it speaks the part of TDS 7.4 that System.Data.SqlClient (under Mono) uses, and runs each
// stored procedure call as the PostgreSQL function of the same name, whose tables and functions
// are in schema/ (see schema/README.md for the conventions the functions follow).
// Usage: SqlServerStandIn <port> <Npgsql connection string>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Threading;
using Npgsql;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new Session(client, args[1]).Run()) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>One client connection: one PostgreSQL connection, one request at a time.</summary>
    public class Session
    {
        const byte PacketResult = 0x04, PacketRpc = 0x03, PacketAttention = 0x06, PacketLogin = 0x10, PacketPrelogin = 0x12;
        const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
        const ushort CurCmdSelect = 0xC1, CurCmdUpdate = 0xC5;

        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly string pgConnectionString;
        NpgsqlConnection pg;
        int packetSize = 4096;
        byte packetId;

        public Session(TcpClient client, string pgConnectionString)
        {
            this.client = client;
            stream = client.GetStream();
            this.pgConnectionString = pgConnectionString;
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    byte type;
                    byte[] data = ReadMessage(out type);
                    if (data == null) break;
                    switch (type)
                    {
                        case PacketPrelogin: Send(Prelogin()); break;
                        case PacketLogin: Send(Login(data)); break;
                        case PacketRpc: Send(Rpc(data)); break;
                        case PacketAttention: Send(Done(0xFD, DoneAttention, 0, 0)); break;
                        // Any other request type, a plain SQL batch included, gets an error reply
                        // here, unlike SQL Server, which runs SQL batches and the other request
                        // types.
                        default: Send(Failure("The SQL Server stand-in runs stored procedure calls only (request type " + type + ").", 0xFD)); break;
                    }
                }
            }
            catch (IOException) { }
            finally
            {
                pg?.Dispose();
                client.Close();
            }
        }

        byte[] ReadMessage(out byte type)
        {
            var message = new MemoryStream();
            type = 0;
            while (true)
            {
                byte[] header = ReadExactly(8);
                if (header == null) return null;
                type = header[0];
                byte[] body = ReadExactly(((header[2] << 8) | header[3]) - 8);
                if (body == null) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) return null;
                read += n;
            }
            return buffer;
        }

        void Send(byte[] payload)
        {
            int chunk = packetSize - 8;
            for (int offset = 0; offset == 0 || offset < payload.Length; offset += chunk)
            {
                int length = Math.Min(chunk, payload.Length - offset);
                bool last = offset + length >= payload.Length;
                var packet = new byte[length + 8];
                packet[0] = PacketResult;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[5] = 0x34;
                packet[6] = ++packetId;
                Buffer.BlockCopy(payload, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
            }
        }

        /// <summary>
        /// The prelogin reply says encryption is not supported, so the session always runs
        /// unencrypted, unlike SQL Server, which can offer or require TLS; the version bytes sent
        /// here and in the login reply are fixed.
        /// </summary>
        static byte[] Prelogin()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, MARS, terminator
            var options = new List<(byte token, byte[] data)>
            {
                (0x00, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }),
                (0x01, new byte[] { 0x02 }),
                (0x02, new byte[] { 0x00 }),
                (0x04, new byte[] { 0x00 }),
            };
            var result = new MemoryStream();
            int offset = options.Count * 5 + 1;
            foreach (var (token, data) in options)
            {
                result.WriteByte(token);
                result.WriteByte((byte)(offset >> 8)); result.WriteByte((byte)offset);
                result.WriteByte((byte)(data.Length >> 8)); result.WriteByte((byte)data.Length);
                offset += data.Length;
            }
            result.WriteByte(0xFF);
            foreach (var option in options) result.Write(option.data, 0, option.data.Length);
            return result.ToArray();
        }

        /// <summary>
        /// Only the requested packet size is taken from the LOGIN7 record; the user name and
        /// password are ignored, so every login succeeds, unlike SQL Server, which checks the
        /// credentials and rejects a failed login.
        /// </summary>
        byte[] Login(byte[] login7)
        {
            int requested = BitConverter.ToInt32(login7, 8);
            if (requested >= 512 && requested <= 32767) packetSize = requested;
            pg = new NpgsqlConnection(pgConnectionString);
            pg.Open();
            var w = new TokenWriter();
            w.EnvChange(1, pg.Database, "master");
            w.Token(0xE3, b => { b.Write((byte)7); b.Write((byte)5); b.Write(TdsType.DefaultCollation); b.Write((byte)0); });
            w.Token(0xAD, b =>
            {
                b.Write((byte)1);
                b.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                TokenWriter.BVarChar(b, "SQL Server stand-in");
                b.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            });
            w.EnvChange(4, packetSize.ToString(CultureInfo.InvariantCulture), "4096");
            w.Done(0xFD, 0, 0, 0);
            return w.ToArray();
        }

        static byte[] Done(byte token, ushort status, ushort curCmd, long count)
        {
            var w = new TokenWriter();
            w.Done(token, status, curCmd, count);
            return w.ToArray();
        }

        static byte[] Failure(string message, byte doneToken)
        {
            var w = new TokenWriter();
            w.Error(message);
            w.Done(doneToken, DoneError, 0, 0);
            return w.ToArray();
        }

        class Parameter
        {
            public string Name;
            public bool Output;
            public bool Default;
            public TdsType Type;
            public object Value;
            public string Key => Name.Trim().TrimStart('@').ToLowerInvariant();
        }

        byte[] Rpc(byte[] data)
        {
            var r = new BinaryReader(new MemoryStream(data));
            r.BaseStream.Position = r.ReadUInt32();   // ALL_HEADERS: its total length counts itself
            var w = new TokenWriter();
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                ushort nameLength = r.ReadUInt16();
                // A procedure given by number (0xFFFF) instead of by name is refused, while SQL
                // Server runs its procedures that are called by number.
                if (nameLength == 0xFFFF)
                    return Failure("The SQL Server stand-in runs stored procedures by name only.", 0xFE);
                string procedure = Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
                r.ReadUInt16();  // option flags
                var parameters = new List<Parameter>();
                while (r.BaseStream.Position < r.BaseStream.Length)
                {
                    byte next = data[r.BaseStream.Position];
                    if (next == 0xFF || next == 0x80 || next == 0xFE)   // the next request of a batch
                    {
                        r.ReadByte();
                        break;
                    }
                    var p = new Parameter { Name = TokenWriter.ReadBVarChar(r) };
                    byte status = r.ReadByte();
                    p.Output = (status & 0x01) != 0;
                    p.Default = (status & 0x02) != 0;
                    p.Type = TdsType.Read(r);
                    p.Value = p.Type.ReadValue(r);
                    parameters.Add(p);
                }
                if (!Execute(procedure, parameters, w)) break;
            }
            return w.ToArray();
        }

        /// <summary>The rows inserted, updated and deleted so far (PostgreSQL's own count, which only grows).</summary>
        long ChangedRows(NpgsqlTransaction transaction)
        {
            using (var count = new NpgsqlCommand("select coalesce(sum(n_tup_ins + n_tup_upd + n_tup_del), 0)::bigint from pg_stat_xact_user_tables", pg, transaction))
                return (long)count.ExecuteScalar();
        }

        /// <summary>Runs one procedure call in its own transaction; false when it failed.</summary>
        bool Execute(string procedure, List<Parameter> parameters, TokenWriter w)
        {
            string name = procedure.Trim();
            // The schema and database parts of the name are dropped, and the function is then
            // looked up only in PostgreSQL's public schema, so dbo.X and other.X reach the same
            // function, unlike SQL Server, which resolves the schema part.
            name = name.Substring(name.LastIndexOf('.') + 1).Trim('[', ']', ' ');
            NpgsqlTransaction transaction = null;
            try
            {
                var function = PgFunction.Find(pg, name);
                if (function == null)
                    throw new StandInException("Could not find stored procedure '" + name + "'.");
                var arguments = new List<string>();
                var command = new NpgsqlCommand { Connection = pg };
                foreach (var p in parameters.Where(p => !p.Default))
                {
                    int index = function.ArgumentIndex(p.Key);
                    if (index < 0)
                        throw new StandInException("Procedure or function " + name + " has too many arguments specified.");
                    command.Parameters.Add(new NpgsqlParameter { Value = p.Value ?? DBNull.Value });
                    arguments.Add("\"" + function.ArgumentNames[index] + "\" => $" + command.Parameters.Count + "::" + function.ArgumentTypes[index]);
                }
                for (int i = 0; i < function.ArgumentNames.Length - function.Defaults; i++)
                    if (!parameters.Any(p => !p.Default && function.ArgumentIndex(p.Key) == i))
                        throw new StandInException("Procedure or function '" + name + "' expects parameter '@" + function.ArgumentNames[i].Substring(function.ArgumentNames[i].StartsWith("p_") ? 2 : 0) + "', which was not supplied.");
                string call = "public.\"" + function.Name + "\"(" + string.Join(", ", arguments) + ")";
                command.CommandText = function.ReturnsVoid ? "select " + call : "select * from " + call;

                transaction = pg.BeginTransaction();
                command.Transaction = transaction;
                long before = ChangedRows(transaction);
                var resultSets = new List<ResultSet>();
                if (function.ReturnsCursors)
                {
                    var cursors = new List<string>();
                    using (var reader = command.ExecuteReader())
                        while (reader.Read()) if (!reader.IsDBNull(0)) cursors.Add(reader.GetString(0));
                    foreach (string cursor in cursors)
                        using (var fetch = new NpgsqlCommand("fetch all from \"" + cursor.Replace("\"", "\"\"") + "\"", pg, transaction))
                        using (var reader = fetch.ExecuteReader())
                            resultSets.Add(ResultSet.Read(reader));
                }
                else if (function.ReturnsVoid)
                    command.ExecuteNonQuery();
                else
                    using (var reader = command.ExecuteReader())
                        resultSets.Add(ResultSet.Read(reader));

                // Output values do not come from the function's result; each one is read from the
                // PostgreSQL setting out.<name>, and an unset or empty setting comes back as NULL,
                // whereas SQL Server returns what the procedure assigned to the parameter, an
                // empty string included.
                var outputs = parameters.Where(p => p.Output).ToList();
                var outputValues = new List<string>();
                foreach (var p in outputs)
                    using (var read = new NpgsqlCommand("select current_setting($1, true)", pg, transaction))
                    {
                        read.Parameters.Add(new NpgsqlParameter { Value = "out." + p.Key });
                        outputValues.Add(read.ExecuteScalar() as string);
                    }
                long changed = ChangedRows(transaction) - before;
                transaction.Commit();

                foreach (var set in resultSets)
                {
                    set.Write(w);
                    w.Done(0xFF, DoneMore | DoneCount, CurCmdSelect, set.Rows.Count);
                }
                w.Done(0xFF, DoneMore | DoneCount, CurCmdUpdate, changed);
                // The return status is always 0, unlike SQL Server, which sends the value of the
                // procedure's RETURN statement.
                w.Token(0x79, b => b.Write(0), withLength: false);
                for (int i = 0; i < outputs.Count; i++)
                {
                    var p = outputs[i];
                    w.Token(0xAC, b =>
                    {
                        b.Write((ushort)parameters.IndexOf(p));
                        TokenWriter.BVarChar(b, p.Name);
                        b.Write((byte)0x01);
                        b.Write(0u);
                        b.Write((ushort)0x0001);
                        p.Type.WriteInfo(b);
                        p.Type.WriteValue(b, string.IsNullOrEmpty(outputValues[i]) ? null : p.Type.FromText(outputValues[i]));
                    }, withLength: false);
                }
                w.Done(0xFE, 0, 0, 0);
                return true;
            }
            catch (Exception ex) when (ex is PostgresException || ex is StandInException || ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is NpgsqlException)
            {
                try { transaction?.Rollback(); } catch (Exception) { }
                w.Error(ex is PostgresException pe ? pe.MessageText : ex.Message);
                w.Done(0xFE, DoneError, 0, 0);
                return false;
            }
        }
    }

    public class StandInException : Exception
    {
        public StandInException(string message) : base(message) { }
    }

    /// <summary>A PostgreSQL function found by its name, without regard to case.</summary>
    public class PgFunction
    {
        public string Name;
        public string[] ArgumentNames;
        public string[] ArgumentTypes;
        public int Defaults;
        public bool ReturnsVoid, ReturnsCursors;

        public static PgFunction Find(NpgsqlConnection pg, string name)
        {
            const string sql = @"select p.proname,
                    array(select a.n from unnest(coalesce(p.proargnames, array[]::text[])) with ordinality a(n, i)
                          where p.proargmodes is null or p.proargmodes[a.i] in ('i', 'b', 'v')),
                    array(select format_type(t, null) from unnest(p.proargtypes::oid[]) with ordinality x(t, i) order by i),
                    p.prorettype = 'void'::regtype, p.prorettype = 'refcursor'::regtype, p.pronargdefaults::int
                from pg_proc p join pg_namespace n on n.oid = p.pronamespace
                where n.nspname = 'public' and lower(p.proname) = lower($1)";
            using (var command = new NpgsqlCommand(sql, pg))
            {
                command.Parameters.Add(new NpgsqlParameter { Value = name });
                using (var reader = command.ExecuteReader())
                {
                    if (!reader.Read()) return null;
                    return new PgFunction
                    {
                        Name = reader.GetString(0),
                        ArgumentNames = reader.GetFieldValue<string[]>(1),
                        ArgumentTypes = reader.GetFieldValue<string[]>(2),
                        ReturnsVoid = reader.GetBoolean(3),
                        ReturnsCursors = reader.GetBoolean(4),
                        Defaults = reader.GetInt32(5),
                    };
                }
            }
        }

        /// <summary>The argument named key, or p_key; -1 when there is none.</summary>
        public int ArgumentIndex(string key)
        {
            for (int i = 0; i < ArgumentNames.Length; i++)
            {
                string argument = ArgumentNames[i].ToLowerInvariant();
                if (argument == key || argument == "p_" + key) return i;
            }
            return -1;
        }
    }

    /// <summary>One row set, read whole so that its column types can be chosen from its values.</summary>
    public class ResultSet
    {
        public List<string> Names = new List<string>();
        public List<TdsType> Types = new List<TdsType>();
        public List<object[]> Rows = new List<object[]>();

        public static ResultSet Read(NpgsqlDataReader reader)
        {
            var set = new ResultSet();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                set.Names.Add(reader.GetName(i));
                set.Types.Add(TdsType.ForColumn(reader.GetFieldType(i), reader.GetDataTypeName(i)));
            }
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                for (int i = 0; i < row.Length; i++)
                {
                    row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    if (row[i] is decimal d) set.Types[i].Scale = Math.Max(set.Types[i].Scale, (byte)((decimal.GetBits(d)[3] >> 16) & 0xFF));
                }
                set.Rows.Add(row);
            }
            return set;
        }

        public void Write(TokenWriter w)
        {
            w.Token(0x81, b =>
            {
                b.Write((ushort)Names.Count);
                for (int i = 0; i < Names.Count; i++)
                {
                    b.Write(0u);
                    b.Write((ushort)0x0001);
                    Types[i].WriteInfo(b);
                    TokenWriter.BVarChar(b, Names[i]);
                }
            }, withLength: false);
            foreach (var row in Rows)
                w.Token(0xD1, b => { for (int i = 0; i < row.Length; i++) Types[i].WriteValue(b, row[i]); }, withLength: false);
        }
    }

    /// <summary>Builds a stream of TDS tokens.</summary>
    public class TokenWriter
    {
        readonly MemoryStream buffer = new MemoryStream();
        readonly BinaryWriter writer;

        public TokenWriter() { writer = new BinaryWriter(buffer); }

        public byte[] ToArray() => buffer.ToArray();

        public void Token(byte token, Action<BinaryWriter> body, bool withLength = true)
        {
            writer.Write(token);
            if (!withLength) { body(writer); return; }
            var inner = new MemoryStream();
            body(new BinaryWriter(inner));
            writer.Write((ushort)inner.Length);
            writer.Write(inner.ToArray());
        }

        public void EnvChange(byte type, string newValue, string oldValue) =>
            Token(0xE3, b => { b.Write(type); BVarChar(b, newValue); BVarChar(b, oldValue); });

        public void Done(byte token, ushort status, ushort curCmd, long count)
        {
            writer.Write(token);
            writer.Write(status);
            writer.Write(curCmd);
            writer.Write(count);
        }

        public void Error(string message) => Token(0xAA, b =>
        {
            b.Write(50000);
            b.Write((byte)1);
            b.Write((byte)16);
            b.Write((ushort)message.Length);
            b.Write(Encoding.Unicode.GetBytes(message));
            BVarChar(b, "standin");
            BVarChar(b, "");
            b.Write(1);
        });

        public static void BVarChar(BinaryWriter b, string value)
        {
            b.Write((byte)value.Length);
            b.Write(Encoding.Unicode.GetBytes(value));
        }

        public static string ReadBVarChar(BinaryReader r) => Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
    }

    /// <summary>A TDS TYPE_INFO, and how values of that type are read and written.</summary>
    public class TdsType
    {
        public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };   // SQL_Latin1_General_CP1_CI_AS
        const byte IntN = 0x26, BitN = 0x68, FloatN = 0x6D, MoneyN = 0x6E, DateTimeN = 0x6F, Guid = 0x24, DecimalN = 0x6A, NumericN = 0x6C,
            DateN = 0x28, TimeN = 0x29, DateTime2N = 0x2A, NVarChar = 0xE7, NChar = 0xEF, VarChar = 0xA7, Char = 0xAF, VarBinary = 0xA5, Binary = 0xAD;
        static readonly DateTime Epoch1900 = new DateTime(1900, 1, 1);

        public byte Code;
        public int Length;
        public byte Precision, Scale;
        public byte[] Collation;

        bool IsText => Code == NVarChar || Code == NChar || Code == VarChar || Code == Char;
        bool IsUnicode => Code == NVarChar || Code == NChar;
        bool IsBinary => Code == VarBinary || Code == Binary;
        bool IsPlp => Length == 0xFFFF && (IsText || IsBinary);

        public static TdsType ForColumn(Type type, string pgTypeName)
        {
            if (type == typeof(int) || type == typeof(short) || type == typeof(byte)) return new TdsType { Code = IntN, Length = 4 };
            if (type == typeof(long)) return new TdsType { Code = IntN, Length = 8 };
            if (type == typeof(bool)) return new TdsType { Code = BitN, Length = 1 };
            // Decimal columns are always described with precision 38 and the largest scale among
            // the returned values (0 when there are no rows; see ResultSet.Read), not with the
            // declared precision and scale that SQL Server reports.
            if (type == typeof(decimal)) return new TdsType { Code = DecimalN, Length = 17, Precision = 38 };
            if (type == typeof(double) || type == typeof(float)) return new TdsType { Code = FloatN, Length = 8 };
            if (type == typeof(DateOnly) || (type == typeof(DateTime) && pgTypeName == "date")) return new TdsType { Code = DateN };
            if (type == typeof(DateTime)) return new TdsType { Code = DateTimeN, Length = 8 };
            if (type == typeof(System.Guid)) return new TdsType { Code = Guid, Length = 16 };
            if (type == typeof(byte[])) return new TdsType { Code = VarBinary, Length = 0xFFFF };
            // Any other column type, text included, is described as nvarchar(max) whatever its
            // declared type, unlike SQL Server, which describes each column by its declared type
            // and length.
            return new TdsType { Code = NVarChar, Length = 0xFFFF, Collation = DefaultCollation };
        }

        public static TdsType Read(BinaryReader r)
        {
            var t = new TdsType { Code = r.ReadByte() };
            switch (t.Code)
            {
                case IntN: case BitN: case FloatN: case MoneyN: case DateTimeN: case Guid:
                    t.Length = r.ReadByte(); break;
                case DecimalN: case NumericN:
                    t.Length = r.ReadByte(); t.Precision = r.ReadByte(); t.Scale = r.ReadByte(); break;
                case DateN: break;
                case TimeN: case DateTime2N: t.Scale = r.ReadByte(); break;
                case NVarChar: case NChar: case VarChar: case Char:
                    t.Length = r.ReadUInt16(); t.Collation = r.ReadBytes(5); break;
                case VarBinary: case Binary:
                    t.Length = r.ReadUInt16(); break;
                // Parameter types other than these, such as table-valued or xml parameters, are
                // refused, though SQL Server accepts them.
                default: throw new StandInException("The SQL Server stand-in does not take parameters of TDS type 0x" + t.Code.ToString("X2") + ".");
            }
            return t;
        }

        public void WriteInfo(BinaryWriter b)
        {
            b.Write(Code);
            switch (Code)
            {
                case DecimalN: case NumericN: b.Write((byte)Length); b.Write(Precision); b.Write(Scale); break;
                case DateN: break;
                case TimeN: case DateTime2N: b.Write(Scale); break;
                case NVarChar: case NChar: case VarChar: case Char: b.Write((ushort)Length); b.Write(Collation); break;
                case VarBinary: case Binary: b.Write((ushort)Length); break;
                default: b.Write((byte)Length); break;
            }
        }

        public object ReadValue(BinaryReader r)
        {
            if (IsText || IsBinary)
            {
                byte[] bytes;
                if (IsPlp)
                {
                    if (r.ReadUInt64() == ulong.MaxValue) return null;
                    var all = new MemoryStream();
                    for (uint chunk; (chunk = r.ReadUInt32()) != 0;) all.Write(r.ReadBytes((int)chunk), 0, (int)chunk);
                    bytes = all.ToArray();
                }
                else
                {
                    ushort length = r.ReadUInt16();
                    if (length == 0xFFFF) return null;
                    bytes = r.ReadBytes(length);
                }
                if (IsBinary) return bytes;
                return IsUnicode ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
            }
            int n = r.ReadByte();
            if (n == 0) return null;
            byte[] v = r.ReadBytes(n);
            switch (Code)
            {
                case IntN: return n == 1 ? v[0] : n == 2 ? BitConverter.ToInt16(v, 0) : n == 4 ? BitConverter.ToInt32(v, 0) : (object)BitConverter.ToInt64(v, 0);
                case BitN: return v[0] != 0;
                case FloatN: return n == 4 ? BitConverter.ToSingle(v, 0) : (object)BitConverter.ToDouble(v, 0);
                case MoneyN:
                    long money = n == 4 ? BitConverter.ToInt32(v, 0) : ((long)BitConverter.ToInt32(v, 0) << 32) | BitConverter.ToUInt32(v, 4);
                    return money / 10000m;
                case DateTimeN:
                    if (n == 4) return Epoch1900.AddDays(BitConverter.ToUInt16(v, 0)).AddMinutes(BitConverter.ToUInt16(v, 2));
                    return Epoch1900.AddDays(BitConverter.ToInt32(v, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(v, 4) * (TimeSpan.TicksPerSecond / 300.0)));
                case Guid: return new System.Guid(v);
                case DecimalN: case NumericN:
                    var magnitude = new BigInteger(v.Skip(1).Concat(new byte[] { 0 }).ToArray());
                    decimal value = (decimal)magnitude / (decimal)BigInteger.Pow(10, Scale);
                    return v[0] == 1 ? value : -value;
                case DateN: return DateTime.MinValue.AddDays(v[0] | v[1] << 8 | v[2] << 16);
                case TimeN: return new TimeSpan(TimeUnits(v, 0, n));
                case DateTime2N:
                    int days = v[n - 3] | v[n - 2] << 8 | v[n - 1] << 16;
                    return DateTime.MinValue.AddDays(days).AddTicks(TimeUnits(v, 0, n - 3));
            }
            return null;
        }

        long TimeUnits(byte[] v, int offset, int count)
        {
            long units = 0;
            for (int i = count - 1; i >= 0; i--) units = units << 8 | v[offset + i];
            return units * (long)Math.Pow(10, 7 - Scale);
        }

        /// <summary>A value of this type from PostgreSQL's text form (for output parameters).</summary>
        public object FromText(string text)
        {
            switch (Code)
            {
                case IntN: return Length == 8 ? long.Parse(text, CultureInfo.InvariantCulture) : (object)int.Parse(text, CultureInfo.InvariantCulture);
                case BitN: return text == "t" || text == "true" || text == "1";
                case FloatN: return double.Parse(text, CultureInfo.InvariantCulture);
                case DecimalN: case NumericN: case MoneyN: return decimal.Parse(text, CultureInfo.InvariantCulture);
                case DateTimeN: case DateN: case DateTime2N: return DateTime.Parse(text, CultureInfo.InvariantCulture);
                default: return text;
            }
        }

        public void WriteValue(BinaryWriter b, object value)
        {
            if (IsText || IsBinary)
            {
                byte[] bytes = value == null ? null : IsBinary ? (byte[])value
                    : (IsUnicode ? Encoding.Unicode : Encoding.Latin1).GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                if (IsPlp)
                {
                    if (bytes == null) { b.Write(ulong.MaxValue); return; }
                    b.Write((ulong)bytes.Length);
                    if (bytes.Length > 0) { b.Write((uint)bytes.Length); b.Write(bytes); }
                    b.Write(0u);
                }
                else if (bytes == null) b.Write((ushort)0xFFFF);
                else { b.Write((ushort)bytes.Length); b.Write(bytes); }
                return;
            }
            if (value == null) { b.Write((byte)0); return; }
            switch (Code)
            {
                case IntN:
                    b.Write((byte)Length);
                    if (Length == 8) b.Write(Convert.ToInt64(value)); else b.Write(Convert.ToInt32(value));
                    break;
                case BitN: b.Write((byte)1); b.Write((byte)(Convert.ToBoolean(value) ? 1 : 0)); break;
                case FloatN:
                    b.Write((byte)Length);
                    if (Length == 4) b.Write(Convert.ToSingle(value)); else b.Write(Convert.ToDouble(value));
                    break;
                case DateTimeN:
                    var time = (DateTime)value;
                    int days = (time.Date - Epoch1900).Days;
                    long ticks = (long)Math.Round(time.TimeOfDay.Ticks / (TimeSpan.TicksPerSecond / 300.0));
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    b.Write((byte)8); b.Write(days); b.Write((uint)ticks);
                    break;
                case DateN:
                    int day = value is DateOnly date ? date.DayNumber : (((DateTime)value).Date - DateTime.MinValue).Days;
                    b.Write((byte)3); b.Write((byte)day); b.Write((byte)(day >> 8)); b.Write((byte)(day >> 16));
                    break;
                case Guid: b.Write((byte)16); b.Write(((System.Guid)value).ToByteArray()); break;
                case DecimalN: case NumericN:
                    decimal d = Convert.ToDecimal(value);
                    int[] bits = decimal.GetBits(d);
                    int scale = (bits[3] >> 16) & 0xFF;
                    var mantissa = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
                    mantissa *= BigInteger.Pow(10, Math.Max(0, Scale - scale));
                    mantissa /= BigInteger.Pow(10, Math.Max(0, scale - Scale));
                    byte[] raw = mantissa.ToByteArray();
                    var magnitude = new byte[Length - 1];
                    Array.Copy(raw, magnitude, Math.Min(raw.Length, magnitude.Length));
                    b.Write((byte)Length); b.Write((byte)(d < 0 ? 0 : 1)); b.Write(magnitude);
                    break;
                // Output parameters of types such as money, time or datetime2 therefore fail when
                // their value is written back, while SQL Server returns them.
                default: throw new StandInException("The SQL Server stand-in cannot return TDS type 0x" + Code.ToString("X2") + ".");
            }
        }
    }
}
