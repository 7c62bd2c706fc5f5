using System;

namespace Allabex.Core
{
    /// <summary>
    /// State of the running application that its windows watch: offline work and the kind of
    /// database connected.
    /// </summary>
    public static class ApplicationState
    {
        /// <summary>
        /// The application went offline or back online.
        /// </summary>
        public static event EventHandler<OfflineSwitchedEventArgs> OfflineSwitched;

        /// <summary>
        /// The connected database is the server's master database.
        /// </summary>
        public static bool IsMasterDatabase { get; set; }

        /// <summary>
        /// The running application works offline (<see cref="SwitchOffline"/>).
        /// </summary>
        public static bool IsOffline
        {
            get
            {
                var state = ApplicationContext.Current as ApplicationContextState;
                return state != null && state.IsOffline;
            }
        }

        /// <summary>
        /// Puts the running application offline or online and tells the windows.
        /// </summary>
        public static void SwitchOffline(bool isOffline)
        {
            var state = ApplicationContext.Current as ApplicationContextState;
            if (state != null)
                state.IsOffline = isOffline;
            var handler = OfflineSwitched;
            if (handler != null)
                handler(null, new OfflineSwitchedEventArgs(isOffline));
        }
    }
}
