namespace Allabex.Svod.Utils
{
    /// <summary>
    /// What the running consolidation application is: set by its host at start-up and read by the
    /// screens and jobs.
    /// </summary>
    public static class SvodApplication
    {
        /// <summary>
        /// The user working in the application (null before the login).
        /// </summary>
        public static SvodCurrentUser CurrentUser { get; set; }

        /// <summary>What gives the user signed in (set by the host at start-up).</summary>
        public static ISvodUserAccessor UserAccessor { get; set; }

        /// <summary>The user signed in, as <see cref="UserAccessor"/> gives him.</summary>
        public static System.Threading.Tasks.Task<SvodUserInfo> GetCurrentUserAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            return UserAccessor.GetCurrentUserAsync(cancellationToken);
        }

        /// <summary>The application runs as the web client (on the server), not the desktop one.</summary>
        public static bool IsWebClient { get; set; }

        /// <summary>The application runs in test mode.</summary>
        public static bool IsTestMode { get; set; }

        /// <summary>
        /// Whether the user <paramref name="userName"/> works in test mode: the application's test mode
        /// (<see cref="IsTestMode"/>) holds for every user.
        /// </summary>
        public static bool GetIsTestMode(string userName)
        {
            return IsTestMode;
        }

        /// <summary>
        /// Users whose client is not updated are not let in, so a check of the client version at
        /// start is not needed.
        /// </summary>
        public static bool BanNotUpdatedUsers { get; set; }

        /// <summary>The data base is the application's own (not an outside one).</summary>
        public static bool IsAllabexDb { get; set; }

        /// <summary>Outside data sources are set up.</summary>
        public static bool HasExternalSources { get; set; }

        /// <summary>The project (the kind of installation, e.g. "243н") the application runs for (set by its host at start-up).</summary>
        public static string Project { get; set; }

        /// <summary>The signing module the crypto services use (the option EDS_MODULE_TYPE, read before signing).</summary>
        public static int CryptoServiceType { get; set; }

        /// <summary>The names the application gives its screens in the titles and messages.</summary>
        public static SvodLocalization Localization { get; } = new SvodLocalization();

        /// <summary>The kind of data base the application works with now (see <see cref="SetDatabaseType"/>).</summary>
        public static Allabex.Svod.Utils.Enums.DatabaseType DatabaseType { get; private set; }

        /// <summary>Switches the kind of data base the application works with.</summary>
        public static void SetDatabaseType(Allabex.Svod.Utils.Enums.DatabaseType databaseType)
        {
            DatabaseType = databaseType;
        }
    }
}
