namespace Allabex.Core.Configuration
{
    /// <summary>
    /// What the user entered to connect in this run of the application and is kept in memory
    /// only, never written to the settings file: the password.
    /// </summary>
    public class AppConnectionSettings
    {
        private static readonly AppConnectionSettings s_instance = new AppConnectionSettings();

        /// <summary>
        /// The one set of connection values of the running application.
        /// </summary>
        public static AppConnectionSettings Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Password of the current login.
        /// </summary>
        public string Password { get; set; }
    }
}
