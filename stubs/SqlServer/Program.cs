// Stand-in for SQL Server: listens on 127.0.0.1:1433 and speaks enough TDS 7.4 for the SqlClient of
// Mono (PRELOGIN without encryption, LOGIN7 for any user, SQL batches, the transaction manager's
// begin/commit/rollback, attention and pooled connections being reset). The SQL runs on PostgreSQL;
// `SELECT TOP n` becomes LIMIT n and the zsp_ procedures are done by Procedures.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

// Reads the schema file to learn how names are spelt, then accepts clients one by one and runs
// each in its own Session on a pool thread, with no limit and no shutdown.
string schemaPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "schema.sql");
string pgConnection = Environment.GetEnvironmentVariable("RECON_PG")
    ?? "Host=127.0.0.1;Port=5432;Username=recon;Password=recon;Database=reconmaster";
Names.Load(File.ReadAllText(schemaPath));

TcpListener listener = new TcpListener(IPAddress.Loopback, 1433);
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:1433");
while (true)
{
    TcpClient client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => new Session(client, pgConnection).Run());
}

/// <summary>PostgreSQL folds names to lower case; the schema's spelling is given back to the client.</summary>
static class Names
{
    static readonly Dictionary<string, string> spelling = new Dictionary<string, string>();

    public static void Load(string schema)
    {
        foreach (Match m in Regex.Matches(schema, @"\b[A-Za-z_]\w*\b"))
            spelling.TryAdd(m.Value.ToLowerInvariant(), m.Value);
    }

    public static string Of(string name) => spelling.TryGetValue(name, out string s) ? s : name;
}

/// <summary>One client connection, with its own PostgreSQL connection and transaction.</summary>
class Session
{
    const byte TabularResult = 0x04;
    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly NpgsqlConnection pg;
    NpgsqlTransaction transaction;
    long transactionId;

    public Session(TcpClient client, string pgConnection)
    {
        this.client = client;
        stream = client.GetStream();
        pg = new NpgsqlConnection(pgConnection);
    }

    public void Run()
    {
        using (client)
        using (pg)
        {
            try
            {
                while (ReadMessage(out byte type, out byte status, out byte[] data))
                {
                    Tokens reply = new Tokens();
                    if ((status & 0x08) != 0)
                    {
                        // RESETCONNECTION: the pool hands this connection to a new user.
                        Reset();
                        // Only an open transaction is rolled back; SQL Server's reset also clears
                        // session state such as temporary tables and SET options, which here stay
                        // on the PostgreSQL connection.
                        reply.EnvChange(18, null, null);
                    }
                    switch (type)
                    {
                        case 0x12: PreLogin(reply); break;
                        case 0x10: pg.Open(); Login(reply); break;
                        case 0x01: Batch(Encoding.Unicode.GetString(data, HeadersLength(data), data.Length - HeadersLength(data)), reply); break;
                        case 0x0E: TransactionManager(data, reply); break;
                        case 0x06: reply.Done(0x20, 0, 0); break;
                        default: reply.Error("Unsupported TDS message type " + type); reply.Done(0x02, 0, 0); break;
                    }
                    Send(reply.ToArray());
                }
            }
            catch (Exception e) when (e is IOException || e is NpgsqlException)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                Reset();
            }
        }
    }

    void Reset()
    {
        transaction?.Rollback();
        transaction = null;
    }

    static int HeadersLength(byte[] data) => BitConverter.ToInt32(data, 0);

    bool ReadMessage(out byte type, out byte status, out byte[] data)
    {
        MemoryStream message = new MemoryStream();
        byte[] header = new byte[8];
        type = status = 0;
        data = null;
        bool first = true;
        while (true)
        {
            if (!ReadExactly(header))
                return false;
            if (first)
            {
                type = header[0];
                status = header[1];
                first = false;
            }
            byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
            if (!ReadExactly(payload))
                return false;
            message.Write(payload);
            if ((header[1] & 0x01) != 0)
                break;
        }
        data = message.ToArray();
        return true;
    }

    bool ReadExactly(byte[] buffer) => stream.ReadAtLeast(buffer, buffer.Length, throwOnEndOfStream: false) == buffer.Length;

    void Send(byte[] data)
    {
        const int size = 4096;
        byte packetId = 1;
        for (int offset = 0; offset == 0 || offset < data.Length; offset += size - 8)
        {
            int length = Math.Min(size - 8, data.Length - offset);
            bool last = offset + length >= data.Length;
            byte[] packet = new byte[length + 8];
            packet[0] = TabularResult;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            packet[2] = (byte)(packet.Length >> 8);
            packet[3] = (byte)packet.Length;
            packet[6] = packetId++;
            Array.Copy(data, offset, packet, 8, length);
            stream.Write(packet);
        }
    }

    static void PreLogin(Tokens reply)
    {
        // VERSION, ENCRYPTION (2 = not supported), INSTOPT (0 = instance matches), MARS (0 = off).
        byte[][] options = { new byte[] { 12, 0, 7, 208, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
        byte[] tokens = { 0, 1, 2, 4 };
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; i++)
        {
            reply.Bytes(tokens[i], (byte)(offset >> 8), (byte)offset, 0, (byte)options[i].Length);
            offset += options[i].Length;
        }
        reply.Bytes(0xFF);
        foreach (byte[] option in options)
            reply.Bytes(option);
    }

    static void Login(Tokens reply)
    {
        // The database is always ReconMaster, whatever LOGIN7 asked for, and the TDS version
        // acknowledged is always 7.4, where SQL Server reports the database requested and
        // negotiates the version.
        reply.EnvChange(1, Encoding.Unicode.GetBytes("ReconMaster"), null);
        reply.EnvChange(7, new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }, null);
        reply.EnvChange(4, Encoding.Unicode.GetBytes("4096"), Encoding.Unicode.GetBytes("4096"));
        Tokens ack = new Tokens();
        ack.Bytes(1, 0x74, 0x00, 0x00, 0x04);
        ack.BVarChar("Microsoft SQL Server");
        ack.Bytes(12, 0, 7, 208);
        reply.Token(0xAD, ack.ToArray());
        reply.Done(0, 0, 0);
    }

    void TransactionManager(byte[] data, Tokens reply)
    {
        // The isolation level and name in a begin request are ignored, and savepoint or
        // distributed requests get an error, where SQL Server would carry them out.
        int request = BitConverter.ToUInt16(data, HeadersLength(data));
        byte[] id = BitConverter.GetBytes(transactionId);
        if (request == 5)
        {
            transaction = pg.BeginTransaction();
            id = BitConverter.GetBytes(++transactionId);
            reply.EnvChange(8, id, null);
        }
        else if (request == 7 && transaction != null)
        {
            transaction.Commit();
            transaction = null;
            reply.EnvChange(9, null, id);
        }
        else if (request == 8 && transaction != null)
        {
            transaction.Rollback();
            transaction = null;
            reply.EnvChange(10, null, id);
        }
        else
        {
            reply.Error("Unsupported transaction manager request " + request);
            reply.Done(0x02, 0, 0);
            return;
        }
        reply.Done(0, 0, 0);
    }

    static readonly Regex Top = new Regex(@"^\s*SELECT\s+TOP\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

    void Batch(string sql, Tokens reply)
    {
        try
        {
            if (Procedures.TryRun(sql, pg, reply))
                return;
            // Other T-SQL goes to PostgreSQL as written, and TOP is rewritten only right after a
            // leading SELECT and without parentheses, so TOP (n) or a TOP in a subquery reaches
            // PostgreSQL unchanged.
            sql = Top.Replace(sql, "SELECT $2 LIMIT $1");
            using NpgsqlCommand command = new NpgsqlCommand(sql, pg);
            using NpgsqlDataReader reader = command.ExecuteReader();
            bool more;
            do
            {
                bool select = reader.FieldCount > 0;
                long rows = select ? reply.ResultSet(reader) : reader.RecordsAffected;
                more = reader.NextResult();
                reply.Done((ushort)(more ? 0x11 : 0x10), (ushort)(select ? 0xC1 : 0), Math.Max(rows, 0));
            }
            while (more);
        }
        catch (NpgsqlException e)
        {
            reply.Error(e is PostgresException p ? p.MessageText : e.Message);
            reply.Done(0x02, 0, 0);
        }
    }
}

/// <summary>Writes the server's token stream.</summary>
class Tokens
{
    readonly MemoryStream buffer = new MemoryStream();
    readonly BinaryWriter writer;
    static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);

    public Tokens()
    {
        writer = new BinaryWriter(buffer, Encoding.Unicode);
    }

    public byte[] ToArray() => buffer.ToArray();

    public void Bytes(params byte[] bytes) => writer.Write(bytes);

    public void BVarChar(string text)
    {
        writer.Write((byte)text.Length);
        writer.Write(Encoding.Unicode.GetBytes(text));
    }

    public void Token(byte token, byte[] body)
    {
        writer.Write(token);
        writer.Write((ushort)body.Length);
        writer.Write(body);
    }

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
    {
        Tokens body = new Tokens();
        body.Bytes(type);
        foreach (byte[] value in new[] { newValue, oldValue })
        {
            // Text values give their length in characters, binary ones in bytes.
            bool text = type == 1 || type == 4;
            body.Bytes((byte)(value == null ? 0 : text ? value.Length / 2 : value.Length));
            if (value != null)
                body.Bytes(value);
        }
        Token(0xE3, body.ToArray());
    }

    public void Done(ushort status, ushort command, long rows)
    {
        writer.Write((byte)0xFD);
        writer.Write(status);
        writer.Write(command);
        writer.Write(rows);
    }

    public void Error(string message)
    {
        Tokens body = new Tokens();
        body.writer.Write(50000);
        body.Bytes(1, 16);
        body.writer.Write((ushort)message.Length);
        body.writer.Write(Encoding.Unicode.GetBytes(message));
        body.BVarChar("");
        body.BVarChar("");
        body.writer.Write(0);
        Token(0xAA, body.ToArray());
    }

    /// <summary>COLMETADATA and one ROW a record; returns the number of rows.</summary>
    public long ResultSet(NpgsqlDataReader reader)
    {
        System.Collections.ObjectModel.ReadOnlyCollection<Npgsql.Schema.NpgsqlDbColumn> schema = reader.GetColumnSchema();
        Type[] types = new Type[reader.FieldCount];
        byte[] scales = new byte[reader.FieldCount];
        writer.Write((byte)0x81);
        writer.Write((ushort)reader.FieldCount);
        for (int i = 0; i < reader.FieldCount; i++)
        {
            types[i] = reader.GetFieldType(i);
            writer.Write(0);
            writer.Write((ushort)0x0001);
            if (types[i] == typeof(Guid))
                Bytes(0x24, 16);
            else if (types[i] == typeof(int) || types[i] == typeof(short) || types[i] == typeof(long))
                Bytes(0x26, (byte)System.Runtime.InteropServices.Marshal.SizeOf(types[i]));
            else if (types[i] == typeof(decimal))
            {
                scales[i] = (byte)(schema[i].NumericScale ?? 10);
                Bytes(0x6A, 17, (byte)(schema[i].NumericPrecision ?? 38), scales[i]);
            }
            else if (types[i] == typeof(DateTime))
                Bytes(0x6F, 8);
            else if (types[i] == typeof(bool))
                Bytes(0x68, 1);
            else if (types[i] == typeof(double) || types[i] == typeof(float))
                Bytes(0x6D, 8);
            else
            {
                // Any other column type, binary included, is announced as nvarchar(4000), and its
                // values are sent as text made by Convert.ToString.
                types[i] = typeof(string);
                Bytes(0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34);
            }
            BVarChar(Names.Of(reader.GetName(i)));
        }
        long rows = 0;
        while (reader.Read())
        {
            writer.Write((byte)0xD1);
            for (int i = 0; i < reader.FieldCount; i++)
                Value(types[i], scales[i], reader.IsDBNull(i) ? null : reader.GetValue(i));
            rows++;
        }
        return rows;
    }

    void Value(Type type, byte scale, object value)
    {
        if (type == typeof(string))
        {
            if (value == null)
            {
                writer.Write((ushort)0xFFFF);
                return;
            }
            string text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            // Text past 4000 characters is cut off, where SQL Server sends the whole value.
            byte[] bytes = Encoding.Unicode.GetBytes(text.Length > 4000 ? text.Substring(0, 4000) : text);
            writer.Write((ushort)bytes.Length);
            writer.Write(bytes);
            return;
        }
        if (value == null)
        {
            writer.Write((byte)0);
            return;
        }
        switch (value)
        {
            case Guid g: writer.Write((byte)16); writer.Write(g.ToByteArray()); break;
            case short s: writer.Write((byte)2); writer.Write(s); break;
            case int n: writer.Write((byte)4); writer.Write(n); break;
            case long l: writer.Write((byte)8); writer.Write(l); break;
            case bool b: writer.Write((byte)1); writer.Write(b); break;
            case double d: writer.Write((byte)8); writer.Write(d); break;
            case float f: writer.Write((byte)8); writer.Write((double)f); break;
            case DateTime t:
                long ticks = (long)Math.Round(t.TimeOfDay.Ticks / (TimeSpan.TicksPerSecond / 300.0));
                writer.Write((byte)8);
                writer.Write((t.Date - SqlEpoch).Days + (ticks >= 300L * 86400 ? 1 : 0));
                writer.Write((uint)(ticks % (300L * 86400)));
                break;
            case decimal m:
                m = Math.Round(m, scale);
                int[] bits = decimal.GetBits(m);
                System.Numerics.BigInteger mantissa = new System.Numerics.BigInteger((uint)bits[0])
                    | new System.Numerics.BigInteger((uint)bits[1]) << 32
                    | new System.Numerics.BigInteger((uint)bits[2]) << 64;
                mantissa *= System.Numerics.BigInteger.Pow(10, scale - ((bits[3] >> 16) & 0xFF));
                byte[] integer = new byte[16];
                mantissa.ToByteArray(isUnsigned: true).CopyTo(integer, 0);
                writer.Write((byte)17);
                writer.Write((byte)(m < 0 ? 0 : 1));
                writer.Write(integer);
                break;
        }
    }
}
