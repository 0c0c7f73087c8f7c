// Stand-in for Phosphor.Dal5, a third-party data-access library that no registry serves. It holds only
// the members that 002_DataBaseHelper calls and does the work through Mono.Data.Sqlite over the system's
// libsqlite3. The password is kept as given but not used: that SQLite build can't encrypt, so the file is plain.
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace Phosphor.Dal5
{
    /// <summary>
    /// Statements are built on the instance and run by submit(); the values set through keyvalue and the
    /// indexer are this instance's row and go into an update as parameters.
    /// </summary>
    public class SqlHelper
    {
        public string dbpath;
        public string tablename;
        public DataTable Table;

        private readonly List<string> statements = new List<string>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private bool updating;
        private string condition;

        public SqlHelper(string tablename)
        {
            this.tablename = tablename;
        }

        public object this[string name]
        {
            get { object value; return values.TryGetValue(name, out value) ? value : null; }
            set { values[name] = value; }
        }

        public virtual SqlHelper createDataBase()
        {
            using (SqliteConnection connection = Open()) { }
            return this;
        }

        public virtual SqlHelper createtable()
        {
            return this;
        }

        public SqlHelper createtable(string columns)
        {
            statements.Add("create table if not exists " + tablename + " (" + columns + ")");
            return this;
        }

        public SqlHelper createIndex(string name, string columns)
        {
            statements.Add("create index if not exists " + name + " on " + tablename + " (" + columns + ")");
            return this;
        }

        public SqlHelper keyvalue(string name, object value)
        {
            values[name] = value;
            return this;
        }

        public SqlHelper select()
        {
            updating = false;
            return this;
        }

        public SqlHelper update()
        {
            updating = true;
            return this;
        }

        public SqlHelper where(string condition)
        {
            this.condition = condition;
            return this;
        }

        /// <summary>Runs the select and loads its first row into this instance; false when there is none.</summary>
        public bool first_rows
        {
            get
            {
                using (SqliteConnection connection = Open())
                using (SqliteCommand command = new SqliteCommand("select * from " + tablename + Where(), connection))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    if (!reader.Read()) return false;
                    for (int i = 0; i < reader.FieldCount; i++) values[reader.GetName(i)] = reader.GetValue(i);
                    return true;
                }
            }
        }

        /// <summary>Runs the statements built so far, then the update if one was asked for.</summary>
        public SqlHelper submit()
        {
            using (SqliteConnection connection = Open())
            {
                foreach (string statement in statements)
                    using (SqliteCommand command = new SqliteCommand(statement, connection)) command.ExecuteNonQuery();
                statements.Clear();
                if (updating)
                {
                    using (SqliteCommand command = new SqliteCommand("", connection))
                    {
                        List<string> sets = new List<string>();
                        foreach (KeyValuePair<string, object> pair in values)
                        {
                            sets.Add(pair.Key + "=@p" + sets.Count);
                            command.Parameters.AddWithValue("@p" + (sets.Count - 1), pair.Value);
                        }
                        command.CommandText = "update " + tablename + " set " + string.Join(",", sets) + Where();
                        command.ExecuteNonQuery();
                    }
                    updating = false;
                }
            }
            return this;
        }

        private string Where()
        {
            return string.IsNullOrEmpty(condition) ? "" : " where " + condition;
        }

        private SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection("Data Source=" + dbpath);
            connection.Open();
            return connection;
        }
    }

    /// <summary>A table in a SQLite file; creates the file through createDataBase.</summary>
    public class SqlLiteHelper : SqlHelper
    {
        public string password;

        public SqlLiteHelper(string dbpath, string password, string tablename)
            : base(tablename)
        {
            // The callers build the path with a Windows backslash; here it names the same file for the
            // file checks and for the native open alike.
            this.dbpath = dbpath.Replace('\\', Path.DirectorySeparatorChar);
            this.password = password;
            createDataBase();
        }
    }

    /// <summary>A table held in memory only: createtable builds Table.</summary>
    public class DataTableHelper : SqlHelper
    {
        public DataTableHelper(string tablename)
            : base(tablename)
        {
            createtable();
        }
    }
}
