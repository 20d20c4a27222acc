// Stand-in for Mono's SQLite ADO.NET providers (Mono.Data.SqliteClient and Mono.Data.Sqlite), written
// from the project's callers: src/StartDB.cs uses SqliteConnection("URI=file:path") through
// System.Data's IDbConnection / IDbCommand / IDataReader; DataControl.cs, DBController.cs and
// AddFileContentEdit.cs only import the namespaces. Hands on to Microsoft.Data.Sqlite.
using System;
using System.Data;

namespace Mono.Data.SqliteClient
{
    /// <summary>Takes Mono's "URI=file:path[,version=3]" form as well as "Data Source=path".</summary>
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection()
        {
        }

        public SqliteConnection(string connectionString) : base(Translate(connectionString))
        {
        }

        public override string ConnectionString
        {
            get { return base.ConnectionString; }
            set { base.ConnectionString = Translate(value); }
        }

        public override Microsoft.Data.Sqlite.SqliteCommand CreateCommand()
        {
            return new SqliteCommand { Connection = this, CommandTimeout = DefaultTimeout };
        }

        static string Translate(string connectionString)
        {
            if (connectionString == null) return null;
            string s = connectionString.Trim();
            if (!s.StartsWith("URI=", StringComparison.OrdinalIgnoreCase)) return connectionString;
            string path = s.Substring(4);
            int comma = path.IndexOf(',');
            if (comma >= 0) path = path.Substring(0, comma);
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = path.Substring(7);
            else if (path.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) path = path.Substring(5);
            // No pooling, so a closed connection lets go of its file.
            return new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString();
        }
    }

    /// <summary>
    /// As Mono's command: a new CommandText or execution first closes the reader this command
    /// handed out last (StartDB reuses commands whose readers it never closes).
    /// </summary>
    public class SqliteCommand : Microsoft.Data.Sqlite.SqliteCommand
    {
        Microsoft.Data.Sqlite.SqliteDataReader lastReader;

        public override string CommandText
        {
            get { return base.CommandText; }
            set { CloseLastReader(); base.CommandText = value; }
        }

        public override Microsoft.Data.Sqlite.SqliteDataReader ExecuteReader(CommandBehavior behavior)
        {
            CloseLastReader();
            lastReader = base.ExecuteReader(behavior);
            return lastReader;
        }

        void CloseLastReader()
        {
            if (lastReader != null)
            {
                lastReader.Dispose();
                lastReader = null;
            }
        }
    }
}

namespace Mono.Data.Sqlite
{
    /// <summary>Mono.Data.Sqlite's connection: the same as the SqliteClient one.</summary>
    public class SqliteConnection : Mono.Data.SqliteClient.SqliteConnection
    {
        public SqliteConnection()
        {
        }

        public SqliteConnection(string connectionString) : base(connectionString)
        {
        }
    }
}
