// Stand-in for SQL Server: the work of the database's zsp_<Table>Commit and zsp_<Table>Delete procedures,
// done on PostgreSQL with the values as parameters. Every row they insert, update or delete is written to
// zz<Table> with zzAction 'I', 'U' or 'D' and zzTs, unless the audit level is 0.
//   exec zsp_<Table>Commit key, v1..vn, auditLevel, 'criteria', uid
//   exec zsp_<Table>Delete key, v1..vn, auditLevel, uid, 'criteria', hardDelete
// v1..vn are the table's columns after the key, in order.
using System.Collections.Concurrent;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

/// <summary>
/// Runs zsp_ calls itself: the exec text is matched by a pattern, its arguments are read as
/// literals, and the change is done as one PostgreSQL statement that also writes the audit rows.
/// </summary>
static class Procedures
{
    static readonly Regex Call = new Regex(@"^\s*exec(?:ute)?\s+zsp_(\w+?)(Commit|Delete)\s+(.*?)[\s;]*$",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);
    static readonly ConcurrentDictionary<string, List<(string Name, string Type)>> tables =
        new ConcurrentDictionary<string, List<(string Name, string Type)>>();

    public static bool TryRun(string sql, NpgsqlConnection pg, Tokens reply)
    {
        Match call = Call.Match(sql);
        if (!call.Success)
            return false;
        string table = call.Groups[1].Value;
        List<(string Name, string Type)> columns = tables.GetOrAdd(table.ToLowerInvariant(), name => Columns(pg, name));
        List<string> a = Arguments(call.Groups[3].Value);
        int n = columns.Count - 1;
        bool commit = call.Groups[2].Value.Equals("Commit", StringComparison.OrdinalIgnoreCase);
        int expected = n + (commit ? 4 : 5);
        // A wrong count is raised as a PostgreSQL error, which Batch sends as message 50000, not
        // as the error SQL Server gives for a wrong number of arguments.
        if (columns.Count == 0 || a.Count != expected)
            throw new PostgresException(string.Format("zsp_{0}{1} expects {2} arguments", table, call.Groups[2].Value, expected), "ERROR", "ERROR", "42883");

        Statement statement = new Statement(table, columns, pg, a[n + 1] != "0");
        string key = columns[0].Name;
        string criteria = commit ? a[n + 2] : a[n + 3];
        if (!commit)
        {
            string where = criteria != "" ? criteria : key + " = " + statement.Value(0, a[0]);
            bool soft = a[n + 4] == "0" && columns.Exists(c => c.Name == "deletedflag");
            statement.Run(soft ? "UPDATE " + table + " SET DeletedFlag = 'Y' WHERE " + where : "DELETE FROM " + table + " WHERE " + where, 'D', reply);
        }
        else if (criteria != "" || a[0] == null)
        {
            // Mass edit: the columns given a value, on the rows the criteria match; the key stays.
            List<string> set = new List<string>();
            for (int i = 1; i <= n; i++)
                if (a[i] != null)
                    set.Add(columns[i].Name + " = " + statement.Value(i, a[i]));
            if (set.Count == 0)
                reply.Done(0x10, 0, 0);
            else
                statement.Run("UPDATE " + table + " SET " + string.Join(", ", set) + (criteria != "" ? " WHERE " + criteria : ""), 'U', reply);
        }
        else
        {
            bool newKey = a[0] == "0" || a[0] == Guid.Empty.ToString();
            string values = string.Join(", ", Enumerable.Range(1, n).Select(i => statement.Value(i, a[i])));
            string names = string.Join(", ", columns.Skip(1).Select(c => c.Name));
            if (newKey && columns[0].Type == "integer")
                statement.Run("INSERT INTO " + table + " (" + names + ") VALUES (" + values + ")", 'I', reply, key);
            else if (newKey)
                statement.Run("INSERT INTO " + table + " (" + key + ", " + names + ") VALUES (gen_random_uuid(), " + values + ")", 'I', reply, key);
            else if (statement.Exists(a[0]))
                statement.Run("UPDATE " + table + " SET (" + names + ") = ROW(" + values + ") WHERE " + key + " = " + statement.Value(0, a[0]), 'U', reply, key);
            else
                statement.Run("INSERT INTO " + table + " (" + key + ", " + names + ") VALUES (" + statement.Value(0, a[0]) + ", " + values + ")", 'I', reply, key);
        }
        return true;
    }

    static List<(string Name, string Type)> Columns(NpgsqlConnection pg, string table)
    {
        List<(string, string)> columns = new List<(string, string)>();
        using NpgsqlCommand command = new NpgsqlCommand(
            "SELECT column_name, data_type FROM information_schema.columns WHERE table_schema = current_schema() AND table_name = @table ORDER BY ordinal_position", pg);
        command.Parameters.AddWithValue("table", table);
        using NpgsqlDataReader reader = command.ExecuteReader();
        while (reader.Read())
            columns.Add((reader.GetString(0), reader.GetString(1)));
        return columns;
    }

    /// <summary>The comma-separated literals of a call: 'text' (with '' for '), NULL as null, numbers as written.</summary>
    static List<string> Arguments(string text)
    {
        List<string> arguments = new List<string>();
        int i = 0;
        while (i < text.Length)
        {
            while (i < text.Length && char.IsWhiteSpace(text[i]))
                i++;
            StringBuilder value = new StringBuilder();
            // An N'...' literal is not seen as quoted, so its N and quotes stay in the value, and
            // a named argument @p = v is kept whole as text; SQL Server reads both as the value.
            bool quoted = i < text.Length && text[i] == '\'';
            if (quoted)
            {
                for (i++; i < text.Length && (text[i] != '\'' || (i + 1 < text.Length && text[i + 1] == '\'')); i++)
                    value.Append(text[i] == '\'' ? text[++i] : text[i]);
                i++;
            }
            while (i < text.Length && text[i] != ',')
                value.Append(text[i++]);
            string literal = quoted ? value.ToString() : value.ToString().Trim();
            arguments.Add(!quoted && literal.Equals("NULL", StringComparison.OrdinalIgnoreCase) ? null : literal);
            i++;
        }
        return arguments;
    }

    /// <summary>One procedure's statement with its parameters, run with the audit rows it owes.</summary>
    class Statement
    {
        readonly string table;
        readonly List<(string Name, string Type)> columns;
        readonly NpgsqlCommand command;
        readonly bool audit;

        public Statement(string table, List<(string Name, string Type)> columns, NpgsqlConnection pg, bool audit)
        {
            this.table = table;
            this.columns = columns;
            this.audit = audit;
            command = new NpgsqlCommand { Connection = pg };
        }

        /// <summary>A parameter holding the literal, cast to the column's type.</summary>
        public string Value(int column, string literal)
        {
            string name = "p" + command.Parameters.Count;
            command.Parameters.Add(new NpgsqlParameter(name, NpgsqlDbType.Text) { Value = (object)literal ?? DBNull.Value });
            return "CAST(@" + name + " AS " + columns[column].Type + ")";
        }

        public bool Exists(string key)
        {
            using NpgsqlCommand exists = new NpgsqlCommand("SELECT count(*) FROM " + table + " WHERE " + columns[0].Name + " = CAST(@key AS " + columns[0].Type + ")", command.Connection);
            exists.Parameters.AddWithValue("key", key);
            return (long)exists.ExecuteScalar() > 0;
        }

        /// <summary>Runs the change; a commit answers with the key, the others with the count of rows.</summary>
        public void Run(string change, char action, Tokens reply, string returnKey = null)
        {
            command.CommandText = "WITH r AS (" + change + " RETURNING *)"
                + (audit ? ", z AS (INSERT INTO zz" + table + " SELECT r.*, '" + action + "', @zzts FROM r)" : "")
                + " SELECT " + (returnKey ?? "count(*)") + " FROM r";
            command.Parameters.Add(new NpgsqlParameter("zzts", NpgsqlDbType.Timestamp) { Value = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified) });
            using (command)
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                if (returnKey != null)
                {
                    long rows = reply.ResultSet(reader);
                    reply.Done(0x10, 0xC1, rows);
                }
                else
                {
                    reader.Read();
                    reply.Done(0x10, 0, reader.GetInt64(0));
                }
            }
        }
    }
}
