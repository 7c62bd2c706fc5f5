namespace Allabex.Core.Utils
{
    /// <summary>
    /// The command line of the desktop application ("/name:value" arguments).
    /// </summary>
    public static class CommandLineParser
    {
        /// <summary>
        /// Names of the arguments the application takes.
        /// </summary>
        public enum CommandLineArguments
        {
            /// <summary>
            /// Build the archive of the user's profile at the path given, for the updater.
            /// </summary>
            BuildArchive
        }
    }
}
