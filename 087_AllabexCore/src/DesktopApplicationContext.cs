namespace Allabex.Core
{
    /// <summary>
    /// Context of a desktop application: the start options of its command line on top of the
    /// application state.
    /// </summary>
    public class DesktopApplicationContext : ApplicationContextState
    {
        /// <summary>
        /// A desktop (Windows) application unless a derived context says otherwise.
        /// </summary>
        public override ApplicationType ApplicationType => ApplicationType.Windows;

        /// <summary>
        /// Name of the settings profile the application was started with; null for none.
        /// </summary>
        public string InitialProfileName { get; set; }

        /// <summary>
        /// Started to log in and run without asking the user.
        /// </summary>
        public bool IsAutoRunMode { get; set; }

        /// <summary>
        /// Started by automatic tests.
        /// </summary>
        public bool IsAutoTestMode { get; set; }

        /// <summary>
        /// Debugging aids are on.
        /// </summary>
        public bool IsDebugMode { get; set; }
    }
}
