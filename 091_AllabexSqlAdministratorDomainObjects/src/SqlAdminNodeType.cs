namespace Allabex.SqlAdministrator.DomainObjects
{
    /// <summary>
    /// Kind of a node of the server navigator; it decides what the node loads below it, which
    /// view shows it and which menu it has.
    /// </summary>
    public enum SqlAdminNodeType
    {
        None = 0,

        // The server and its folders.
        Server,
        Instance,
        ServerCategory,
        Category,
        SqlBasesFolder,
        SqlBaseContainer,
        ucDatabases,

        // A database and its objects.
        DataBase,
        Database,
        DbCategory,
        DbTable,
        DbView,
        DbProcedure,
        DbFunction,
        Users,
        Logins,
        Login,
        SecurityUsers,
        ReportServers,
        MessagingServers,
        MessageServer,
        PrimaryStore,

        // SQL Agent jobs.
        Job,
        JobCategory,
        ucJob,
        GIT_JOBS,

        // Audit.
        AuditFolder,
        AuditProperties,
        AuditBlockedLogins,

        // Analysis services.
        Ssas,
        SsasServerFolder,
        SsasDbFolder,
        SsasDatabase,
        SsasRoles,
        SsasCubes,

        // Other servers the navigator can show.
        PostgreSqlServer,
        PostgreSqlDatabase,
        PostgreSqlCategory,
        OracleServer,
        OracleInstance,
        OracleUser,
        OracleUserCategory,
        OracleTable
    }
}
