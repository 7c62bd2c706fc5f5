namespace Allabex.Core
{
    /// <summary>
    /// What the web service knows of where it runs: the folder of the front-end application
    /// (the web root), set by the host when it starts.
    /// </summary>
    public static class BaseServiceContext
    {
        /// <summary>
        /// Full path of the folder the front-end application is served from.
        /// </summary>
        public static string WebRootPath { get; set; }
    }
}
