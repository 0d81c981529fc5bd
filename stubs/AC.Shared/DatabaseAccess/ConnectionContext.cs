// Stand-in for the shared library's AC.Shared.DatabaseAccess.ConnectionContext: holds a SQL Server-style
// connection string and its authentication kind; SQL turns it into a MariaDB connection through MySqlConnector.
namespace AC.Shared.DatabaseAccess
{
    /// <summary>
    /// A database connection description: the authentication kind and a SQL Server-style connection string
    /// (Server=..;Database=..;Trusted_Connection=True; or ..;User ID=..;Password=..;Trusted_Connection=False;).
    /// </summary>
    public class ConnectionContext
    {
        /// <summary>
        /// How the connection authenticates.
        /// </summary>
        public enum ConnectType
        {
            /// <summary>As the machine's own account (Environment.UserName), without a password.</summary>
            Windows,
            /// <summary>With the user ID and password of the connection string.</summary>
            SQLServer
        }

        /// <summary>
        /// Creates a connection context.
        /// </summary>
        public ConnectionContext(ConnectType connectType, string connectionString)
        {
            Type = connectType;
            ConnectionString = connectionString;
        }

        /// <summary>
        /// The authentication kind.
        /// </summary>
        internal ConnectType Type { get; }

        /// <summary>
        /// The SQL Server-style connection string.
        /// </summary>
        internal string ConnectionString { get; }
    }
}
