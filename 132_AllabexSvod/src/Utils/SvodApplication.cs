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

        /// <summary>The application runs as the web client (on the server), not the desktop one.</summary>
        public static bool IsWebClient { get; set; }

        /// <summary>The application runs in test mode.</summary>
        public static bool IsTestMode { get; set; }

        /// <summary>
        /// Users whose client is not updated are not let in, so a check of the client version at
        /// start is not needed.
        /// </summary>
        public static bool BanNotUpdatedUsers { get; set; }

        /// <summary>The data base is the application's own (not an outside one).</summary>
        public static bool IsAllabexDb { get; set; }

        /// <summary>Outside data sources are set up.</summary>
        public static bool HasExternalSources { get; set; }
    }
}
