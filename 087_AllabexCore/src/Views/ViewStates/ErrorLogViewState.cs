namespace Allabex.Core.Views.ViewStates
{
    /// <summary>
    /// What the error log view sends: the application's and the updater's logs, the archive to
    /// make, the updater's settings, the summary of the application's settings, and the message.
    /// </summary>
    public class ErrorLogViewState : IViewState
    {
        /// <summary>Log file of the application.</summary>
        public string LogApp { get; set; }

        /// <summary>Log file of the updater.</summary>
        public string LogUpdate { get; set; }

        /// <summary>The archive the files are put in.</summary>
        public string LogFile { get; set; }

        /// <summary>Settings file of the updater.</summary>
        public string ConfigUpdate { get; set; }

        /// <summary>File the summary of the application's settings is written to.</summary>
        public string ConfigApp { get; set; }

        /// <summary>Text of the message to support.</summary>
        public string Message { get; set; }
    }
}
