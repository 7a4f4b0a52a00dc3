// Stand-in for System.Data.SqlClient (SQL Server's client), which needs a SQL Server that can't be
// had here. Only the members that CalbeviaDataStorage calls, each handed on to MariaDB through
// MySqlConnector. It keeps SQL Server's shape as the code reads it: DeriveParameters gives a
// return-value parameter first, then the procedure's parameters in order (OUT ones as
// InputOutput), and the return value is 0, SQL Server's default for a procedure that returns none.
// It connects to the MariaDB of its own setting, SQLCLIENT_MARIADB ("host:port", 127.0.0.1:3306 by
// default), with the catalog, user and password of the connection string; the Data Source in the
// string is never dialled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection
    {
        internal readonly MySqlConnection inner;

        /// <summary>
        /// Only the keys Initial Catalog, User Id and Password are read, so synonyms that SqlClient
        /// accepts, such as Database, UID or PWD, leave the database, user or password empty; parts
        /// are split at every semicolon, with no quoting.
        /// </summary>
        public SqlConnection(string connectionString)
        {
            var given = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0) given[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim();
            }
            string setting = Environment.GetEnvironmentVariable("SQLCLIENT_MARIADB");
            string[] hostPort = (string.IsNullOrEmpty(setting) ? "127.0.0.1:3306" : setting).Split(':');
            var b = new MySqlConnectionStringBuilder
            {
                Server = hostPort[0],
                Port = hostPort.Length > 1 ? uint.Parse(hostPort[1]) : 3306,
                Database = given.TryGetValue("Initial Catalog", out string db) ? db : "",
                UserID = given.TryGetValue("User Id", out string user) ? user : "",
                Password = given.TryGetValue("Password", out string pwd) ? pwd : "",
            };
            inner = new MySqlConnection(b.ConnectionString);
        }

        public ConnectionState State { get { return inner.State; } }
        public void Open() { inner.Open(); }
        public void Close() { inner.Close(); }
    }

    public sealed class SqlParameter
    {
        public string ParameterName { get; set; }
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public object Value { get; set; }
        internal MySqlDbType Type;
    }

    public sealed class SqlParameterCollection : IEnumerable
    {
        internal readonly List<SqlParameter> list = new List<SqlParameter>();
        public int Count { get { return list.Count; } }
        public SqlParameter this[string name]
        {
            get
            {
                SqlParameter p = list.FirstOrDefault(x => string.Equals(x.ParameterName.TrimStart('@'), name.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
                if (p == null) throw new IndexOutOfRangeException("An SqlParameter with ParameterName '" + name + "' is not contained by this SqlParameterCollection.");
                return p;
            }
        }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public sealed class SqlCommand
    {
        internal readonly SqlConnection connection;

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            CommandText = cmdText;
            this.connection = connection;
        }

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        /// <summary>The MariaDB command for this call; output values come back through CopyBack.</summary>
        internal MySqlCommand Build()
        {
            var cmd = new MySqlCommand(CommandText, connection.inner) { CommandType = CommandType };
            foreach (SqlParameter p in Parameters.list.Where(p => p.Direction != ParameterDirection.ReturnValue))
                cmd.Parameters.Add(new MySqlParameter(p.ParameterName.TrimStart('@'), p.Type) { Direction = p.Direction, Value = p.Value ?? DBNull.Value });
            return cmd;
        }

        internal void CopyBack(MySqlCommand cmd)
        {
            foreach (SqlParameter p in Parameters.list)
            {
                if (p.Direction == ParameterDirection.ReturnValue) p.Value = 0;
                else if (p.Direction != ParameterDirection.Input) p.Value = cmd.Parameters[p.ParameterName.TrimStart('@')].Value;
            }
        }

        public int ExecuteNonQuery()
        {
            using (MySqlCommand cmd = Build())
            {
                int n = cmd.ExecuteNonQuery();
                CopyBack(cmd);
                return n;
            }
        }
    }

    public sealed class SqlCommandBuilder
    {
        /// <summary>Reads the procedure's parameters from the catalog, in order, after a return-value parameter.</summary>
        public static void DeriveParameters(SqlCommand command)
        {
            // Unlike SqlClient, which throws unless CommandType is StoredProcedure, this stub
            // never checks CommandType and looks the command text up as a procedure name either
            // way.
            command.Parameters.list.Clear();
            command.Parameters.list.Add(new SqlParameter { ParameterName = "@RETURN_VALUE", Direction = ParameterDirection.ReturnValue, Type = MySqlDbType.Int32 });
            var q = new MySqlCommand(
                "SELECT PARAMETER_MODE, PARAMETER_NAME, DATA_TYPE FROM information_schema.PARAMETERS " +
                "WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE' AND ORDINAL_POSITION > 0 " +
                "ORDER BY ORDINAL_POSITION", DataConnection(command));
            q.Parameters.AddWithValue("@name", command.CommandText);
            bool any = false;
            using (MySqlDataReader r = q.ExecuteReader())
            {
                while (r.Read())
                {
                    any = true;
                    command.Parameters.list.Add(new SqlParameter
                    {
                        ParameterName = "@" + r.GetString(1),
                        Direction = r.GetString(0) == "IN" ? ParameterDirection.Input : ParameterDirection.InputOutput,
                        Type = TypeOf(r.GetString(2)),
                    });
                }
            }
            if (!any)
            {
                var exists = new MySqlCommand("SELECT COUNT(*) FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA = DATABASE() AND ROUTINE_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE'", DataConnection(command));
                exists.Parameters.AddWithValue("@name", command.CommandText);
                if (Convert.ToInt32(exists.ExecuteScalar()) == 0)
                    throw new InvalidOperationException("Could not find stored procedure '" + command.CommandText + "'.");
            }
        }

        static MySqlConnection DataConnection(SqlCommand command)
        {
            return command.connection.inner;
        }

        static MySqlDbType TypeOf(string dataType)
        {
            switch (dataType.ToLowerInvariant())
            {
                case "int": case "integer": case "mediumint": return MySqlDbType.Int32;
                case "bigint": return MySqlDbType.Int64;
                case "smallint": return MySqlDbType.Int16;
                case "tinyint": return MySqlDbType.Byte;
                case "decimal": return MySqlDbType.Decimal;
                case "double": return MySqlDbType.Double;
                case "float": return MySqlDbType.Float;
                case "datetime": case "timestamp": return MySqlDbType.DateTime;
                case "date": return MySqlDbType.Date;
                case "char": return MySqlDbType.String;
                default: return MySqlDbType.VarChar;
            }
        }
    }

    public sealed class SqlDataAdapter
    {
        readonly SqlCommand command;
        readonly string query;
        readonly SqlConnection connection;

        public SqlDataAdapter(SqlCommand selectCommand) { command = selectCommand; }
        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection) { query = selectCommandText; connection = selectConnection; }

        /// <summary>Every result set becomes a table (Table, Table1, ...), and output parameters are filled.</summary>
        public int Fill(DataSet dataSet)
        {
            using (MySqlCommand cmd = command != null ? command.Build() : new MySqlCommand(query, connection.inner))
            {
                int rows = new MySqlDataAdapter(cmd).Fill(dataSet);
                command?.CopyBack(cmd);
                return rows;
            }
        }

        /// <summary>
        /// Output parameters are not copied back here, unlike Fill(DataSet) and unlike SqlClient,
        /// which sets them once the results have been read.
        /// </summary>
        public int Fill(DataTable dataTable)
        {
            using (MySqlCommand cmd = command != null ? command.Build() : new MySqlCommand(query, connection.inner))
                return new MySqlDataAdapter(cmd).Fill(dataTable);
        }
    }
}
