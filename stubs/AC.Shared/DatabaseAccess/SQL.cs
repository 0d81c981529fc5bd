// Stand-in for the shared library's AC.Shared.DatabaseAccess.SQL: runs a stored procedure through MySqlConnector
// on the MariaDB stand-in for the BIMProject database (stubs/BIMProjectDatabase), reading server and database
// from the SQL Server-style connection string.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using MySqlConnector;

namespace AC.Shared.DatabaseAccess
{
    /// <summary>
    /// One command (a stored procedure) with its parameters, run on the database that a ConnectionContext names.
    /// Server errors surface as MySqlException with the server's message.
    /// </summary>
    public class SQL : IDisposable
    {
        /// <summary>
        /// What Execute returns: every result set (a DataSet) or the first one (a DataTable).
        /// </summary>
        public enum ResultType
        {
            /// <summary>A DataSet with one table per result set.</summary>
            Dataset,
            /// <summary>A DataTable with the first result set.</summary>
            Table
        }

        private const string LocalSocketPath = "/run/mysqld/mysqld.sock";

        private readonly MySqlConnection mConnection;
        private readonly MySqlCommand mCommand;

        /// <summary>
        /// Prepares the command; the connection opens when it is executed.
        /// </summary>
        public SQL(ConnectionContext context, CommandType commandType, string commandText)
        {
            mConnection = new MySqlConnection(ToMySqlConnectionString(context));
            mCommand = new MySqlCommand(commandText, mConnection) { CommandType = commandType };
        }

        /// <summary>
        /// Adds a parameter; it is passed on by name (without '@') and value.
        /// </summary>
        public void Add(SqlParameter parameter)
        {
            mCommand.Parameters.AddWithValue(parameter.ParameterName.TrimStart('@'), parameter.Value ?? DBNull.Value);
        }

        /// <summary>
        /// Runs the command and returns a DataSet or a DataTable, as resultType asks.
        /// </summary>
        public object Execute(ResultType resultType)
        {
            using (var adapter = new MySqlDataAdapter(mCommand))
            {
                if (resultType == ResultType.Table)
                {
                    var table = new DataTable();
                    adapter.Fill(table);
                    return table;
                }
                var dataSet = new DataSet();
                adapter.Fill(dataSet);
                return dataSet;
            }
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public void Dispose()
        {
            mCommand.Dispose();
            mConnection.Dispose();
        }

        /// <summary>
        /// Windows authentication logs in as the machine's own account without a password: on this machine over
        /// the local socket (MariaDB's unix_socket login), elsewhere over TCP. SQL Server authentication uses
        /// the given user and password over TCP.
        /// </summary>
        private static string ToMySqlConnectionString(ConnectionContext context)
        {
            var source = new DbConnectionStringBuilder { ConnectionString = context.ConnectionString };
            string server = Value(source, "Server");
            bool isLocal = string.Equals(server, "localhost", StringComparison.OrdinalIgnoreCase) || server == "."
                || string.Equals(server, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
            var target = new MySqlConnectionStringBuilder { Server = isLocal ? "localhost" : server, Database = Value(source, "Database") };
            if (context.Type == ConnectionContext.ConnectType.Windows)
            {
                target.UserID = Environment.UserName;
                if (isLocal)
                {
                    target.Server = LocalSocketPath;
                    target.ConnectionProtocol = MySqlConnectionProtocol.UnixSocket;
                }
            }
            else
            {
                target.UserID = Value(source, "User ID");
                target.Password = Value(source, "Password");
            }
            return target.ConnectionString;
        }

        private static string Value(DbConnectionStringBuilder builder, string key)
        {
            object value;
            return builder.TryGetValue(key, out value) ? Convert.ToString(value) : string.Empty;
        }
    }
}
