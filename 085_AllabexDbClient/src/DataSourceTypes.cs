using System.ComponentModel;

namespace Allabex.DbClient
{
    /// <summary>
    /// Kind of database server a connection goes to. The Description holds the name used for the
    /// server kind in configuration files.
    /// </summary>
    /// <remarks>
    /// The members after <see cref="IDM"/> are other spellings of the same server kinds that
    /// callers use; each has the value of the member it stands for.
    /// </remarks>
    public enum DataSourceTypes
    {
        /// <summary>
        /// No server kind set.
        /// </summary>
        [Description("None")]
        None = 0,

        /// <summary>
        /// Microsoft SQL Server.
        /// </summary>
        [Description("MSSQL")]
        SqlServer = 1,

        /// <summary>
        /// Oracle.
        /// </summary>
        [Description("Oracle")]
        Oracle = 2,

        /// <summary>
        /// PostgreSQL.
        /// </summary>
        [Description("PostgreSQL")]
        Postgre = 3,

        /// <summary>
        /// SQLite file database.
        /// </summary>
        [Description("SQLite")]
        SQLite = 4,

        /// <summary>
        /// Identity management service reached as a data source.
        /// </summary>
        [Description("IDM")]
        IDM = 5,

        /// <summary>
        /// The server reached through the application's proxy (web service), not directly.
        /// </summary>
        [Description("Proxy")]
        Proxy = 6,

        MsSql = SqlServer,
        MSSQL = SqlServer,
        ORACLE = Oracle,
        Mssql = SqlServer,
        MsSqlServer = SqlServer,
        MSSQLServer = SqlServer,
        PostgreSql = Postgre,
        PostgreSQL = Postgre,
        Postgres = Postgre,
        Npgsql = Postgre,
        Sqlite = SQLite,
        SqLite = SQLite,
        // the spellings of the SMU domain code (017)
        MSSql = SqlServer,
        POSTgre = Postgre,
        PgSQL = Postgre
    }
}
