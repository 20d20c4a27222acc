// Stand-in for the SimpleSQL Unity plug-in (SimpleSQL.SimpleSQLManager, SimpleSQL.PrimaryKeyAttribute)
// and the SQLiteKit classes it ships in the global namespace (SQLiteDB, SQLiteQuery).
// Written from the project's callers (src/QAController.cs, DBController.cs, LocalizeController.cs,
// CreateRowsUpload.cs, QuestionManager/*.cs and others) over Microsoft.Data.Sqlite; only the members
// they call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Data.Sqlite;

/// <summary>An SQLite database file, opened by path.</summary>
public class SQLiteDB
{
    internal SqliteConnection connection;

    /// <summary>Opens (creating if missing) the database file; an open one is closed first.</summary>
    public void Open(string filename)
    {
        Close();
        connection = SqlSupport.OpenConnection(filename);
    }

    /// <summary>Closes the database; closing one that is not open does nothing.</summary>
    public void Close()
    {
        if (connection != null)
        {
            connection.Dispose();
            connection = null;
        }
    }
}

/// <summary>
/// One statement on an SQLiteDB. Bind fills the `?` parameters in order. The first Step runs the
/// statement (also one that returns no rows) and reads its rows; each Step moves to the next row.
/// </summary>
public class SQLiteQuery
{
    readonly SQLiteDB db;
    readonly string sql;
    readonly List<object> args = new List<object>();
    List<string> columns;
    List<object[]> rows;
    int current = -1;

    public SQLiteQuery(SQLiteDB db, string query)
    {
        this.db = db;
        sql = query;
    }

    /// <summary>Fills the next `?` of the statement.</summary>
    public void Bind(string value)
    {
        args.Add(value);
    }

    /// <summary>Runs the statement on the first call; true while there is a row to read.</summary>
    public bool Step()
    {
        if (rows == null)
        {
            if (db == null || db.connection == null)
                throw new InvalidOperationException("SQLiteQuery: the database is not open");
            SqlSupport.Run(db.connection, sql, args.ToArray(), out columns, out rows);
        }
        if (current < rows.Count) current++;
        return current < rows.Count;
    }

    public string GetString(string field)
    {
        return SqlSupport.ToText(Value(field));
    }

    public int GetInteger(string field)
    {
        return (int)SqlSupport.ToInteger(Value(field));
    }

    public bool IsNULL(string field)
    {
        return Value(field) == null;
    }

    /// <summary>Drops the statement and its rows.</summary>
    public void Release()
    {
        rows = new List<object[]>();
        current = 0;
    }

    object Value(string field)
    {
        if (rows == null || current < 0 || current >= rows.Count)
            throw new InvalidOperationException("SQLiteQuery: no current row (call Step first)");
        int index = SqlSupport.ColumnIndex(columns, field);
        if (index < 0)
            throw new ArgumentException("SQLiteQuery: no column named " + field);
        return rows[current][index];
    }
}

namespace SimpleSQL
{
    /// <summary>Marks a table class's key; the stand-in only needs it to exist.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    /// <summary>
    /// Database component. workingName is a path under Application.persistentDataPath, or an absolute
    /// one. Execute and the queries open workingName first when nothing is open.
    /// </summary>
    public class SimpleSQLManager : UnityEngine.MonoBehaviour
    {
        public string workingName;

        SqliteConnection connection;

        /// <summary>true: (re)opens workingName anew; false: opens it only when none is open.</summary>
        public void Initialize(bool forceReinitialize)
        {
            if (connection != null && !forceReinitialize) return;
            Close();
            if (string.IsNullOrEmpty(workingName)) return;
            connection = SqlSupport.OpenConnection(FullPath());
        }

        public int Execute(string query, params object[] args)
        {
            List<string> columns;
            List<object[]> rows;
            return SqlSupport.Run(Connection(), query, args, out columns, out rows);
        }

        public List<T> Query<T>(string query, params object[] args) where T : new()
        {
            List<string> columns;
            List<object[]> rows;
            SqlSupport.Run(Connection(), query, args, out columns, out rows);
            var list = new List<T>();
            foreach (object[] row in rows) list.Add(Fill<T>(columns, row));
            return list;
        }

        /// <summary>The first row as a T, or default (null) with recordExists false when there is none.</summary>
        public T QueryFirstRecord<T>(out bool recordExists, string query, params object[] args) where T : new()
        {
            List<T> list = Query<T>(query, args);
            recordExists = list.Count > 0;
            return recordExists ? list[0] : default(T);
        }

        public void Close()
        {
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }

        string FullPath()
        {
            return Path.IsPathRooted(workingName)
                ? workingName
                : Path.Combine(UnityEngine.Application.persistentDataPath, workingName);
        }

        SqliteConnection Connection()
        {
            if (connection == null) Initialize(false);
            if (connection == null) throw new InvalidOperationException("SimpleSQLManager: no database (workingName is empty)");
            return connection;
        }

        static T Fill<T>(List<string> columns, object[] row) where T : new()
        {
            T item = new T();
            foreach (PropertyInfo p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!p.CanWrite) continue;
                int index = SqlSupport.ColumnIndex(columns, p.Name);
                if (index < 0) continue;
                p.SetValue(item, SqlSupport.ConvertTo(row[index], p.PropertyType));
            }
            return item;
        }
    }
}

/// <summary>Shared by the SQLite stand-ins: opening, running a statement, SQLite-style conversions.</summary>
static class SqlSupport
{
    internal static SqliteConnection OpenConnection(string path)
    {
        // No pooling: a pooled handle would outlive Close and could point at a file that the
        // project has since deleted and copied anew under the same name.
        var builder = new SqliteConnectionStringBuilder { DataSource = path, Pooling = false };
        var connection = new SqliteConnection(builder.ToString());
        connection.Open();
        return connection;
    }

    /// <summary>
    /// Runs sql with args bound to its `?` in order, reads every row of its first result into rows
    /// (so no read lock stays open) and returns the count of changed rows.
    /// </summary>
    internal static int Run(SqliteConnection connection, string sql, object[] args,
                            out List<string> columns, out List<object[]> rows)
    {
        columns = new List<string>();
        rows = new List<object[]>();
        using (SqliteCommand command = connection.CreateCommand())
        {
            int count;
            command.CommandText = NumberParameters(sql, out count);
            for (int i = 0; i < count; i++)
            {
                object value = args != null && i < args.Length ? args[i] : null;
                if (value is bool) value = (bool)value ? 1 : 0;
                command.Parameters.AddWithValue("?" + (i + 1), value ?? DBNull.Value);
            }
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++) columns.Add(reader.GetName(i));
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++)
                    {
                        object v = reader.GetValue(i);
                        row[i] = v is DBNull ? null : v;
                    }
                    rows.Add(row);
                }
                while (reader.NextResult()) { }
                return reader.RecordsAffected;
            }
        }
    }

    /// <summary>Turns each `?` outside quotes and comments into ?1, ?2, ... so they bind by position.</summary>
    static string NumberParameters(string sql, out int count)
    {
        count = 0;
        var sb = new StringBuilder(sql.Length + 8);
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            if (c == '\'' || c == '"' || c == '`' || c == '[')
            {
                char close = c == '[' ? ']' : c;
                int end = sql.IndexOf(close, i + 1);
                if (end < 0) end = sql.Length - 1;
                sb.Append(sql, i, end - i + 1);
                i = end;
            }
            else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
            {
                int end = sql.IndexOf('\n', i);
                if (end < 0) end = sql.Length - 1;
                sb.Append(sql, i, end - i + 1);
                i = end;
            }
            else if (c == '?' && !(i + 1 < sql.Length && char.IsDigit(sql[i + 1])))
            {
                count++;
                sb.Append('?').Append(count.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

    internal static int ColumnIndex(List<string> columns, string name)
    {
        int index = columns.IndexOf(name);
        if (index >= 0) return index;
        return columns.FindIndex(c => string.Equals(c, name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>A value as SQLite gives it back as text (null stays null).</summary>
    internal static string ToText(object value)
    {
        if (value == null) return null;
        if (value is string) return (string)value;
        if (value is byte[]) return Encoding.UTF8.GetString((byte[])value);
        if (value is double)
        {
            string s = ((double)value).ToString("G15", CultureInfo.InvariantCulture);
            if (s.IndexOf('.') < 0 && s.IndexOf('E') < 0 && s.IndexOf('N') < 0 && s.IndexOf('I') < 0) s += ".0";
            return s;
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>A value as SQLite gives it back as an integer: text is read by its leading number, NULL is 0.</summary>
    internal static long ToInteger(object value)
    {
        if (value == null) return 0;
        if (value is long) return (long)value;
        if (value is double) return (long)(double)value;
        string s = ToText(value).TrimStart();
        int i = 0;
        if (i < s.Length && (s[i] == '-' || s[i] == '+')) i++;
        while (i < s.Length && char.IsDigit(s[i])) i++;
        long result;
        if (long.TryParse(s.Substring(0, i), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out result))
            return result;
        return 0;
    }

    static double ToReal(object value)
    {
        if (value == null) return 0;
        if (value is double) return (double)value;
        if (value is long) return (long)value;
        double result;
        return double.TryParse(ToText(value).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : ToInteger(value);
    }

    internal static object ConvertTo(object value, Type type)
    {
        Type underlying = Nullable.GetUnderlyingType(type);
        if (underlying != null)
        {
            if (value == null) return null;
            type = underlying;
        }
        if (type == typeof(string)) return ToText(value);
        if (type == typeof(int)) return (int)ToInteger(value);
        if (type == typeof(long)) return ToInteger(value);
        if (type == typeof(bool)) return ToInteger(value) != 0;
        if (type == typeof(double)) return ToReal(value);
        if (type == typeof(float)) return (float)ToReal(value);
        if (type == typeof(byte[])) return value == null ? null : value as byte[] ?? Encoding.UTF8.GetBytes(ToText(value));
        if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
