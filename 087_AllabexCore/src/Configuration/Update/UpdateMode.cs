namespace Allabex.Core.Configuration.Update
{
    /// <summary>
    /// How the application's update runs. The names of the desktop updater's modes are kept here
    /// under the same names, so the two are mapped by name.
    /// </summary>
    public enum UpdateMode
    {
        /// <summary>
        /// The updater shows its window.
        /// </summary>
        Manual,

        /// <summary>
        /// On the application's start.
        /// </summary>
        OnStartup,

        /// <summary>
        /// By schedule.
        /// </summary>
        BySchedule,

        /// <summary>
        /// In the background.
        /// </summary>
        Background,

        /// <summary>
        /// Automatically right after the application's start.
        /// </summary>
        AfterStart,

        /// <summary>
        /// Update of the server side.
        /// </summary>
        Server,

        /// <summary>
        /// Web update without the database.
        /// </summary>
        WebWithoutDb,

        /// <summary>
        /// Connect, then update by schedule.
        /// </summary>
        ConnectAndSchedule,

        /// <summary>
        /// Same as OnStartup.
        /// </summary>
        UpdateBeforeStart = OnStartup,

        /// <summary>
        /// Same as Background.
        /// </summary>
        UpdateBackground = Background,

        /// <summary>
        /// Same as Manual.
        /// </summary>
        FullUpdate = Manual,

        /// <summary>
        /// No automatic updates (the desktop updater's UpdateMode2.None; the modes are mapped by name).
        /// </summary>
        None = 8,

        /// <summary>
        /// The start-up update switched off in the advanced settings (UpdateMode2.OnStartAdvanced).
        /// </summary>
        OnStartAdvanced = 9,

        /// <summary>
        /// Update right after the start, chosen in the advanced settings (UpdateMode2.AfterStartAdvanced).
        /// </summary>
        AfterStartAdvanced = 10,

        OnStart = OnStartup,

        SafeManual = OnStartup,

        Schedule = BySchedule,

        Interval = BySchedule
    }
}
