/*
 * Start-of-download event data carrying the AppInfo plus the version to fetch and the target
 * directory as plain strings; the public parameterless constructor leaves all three for the
 * setters.
 */
namespace Allabex.ApplicationUpdate.Mono
{
    using System;

    /// <summary>
    /// Параметры события закачки обновлений
    /// </summary>
    [Serializable]
    public class DownloadEventArgs : StartedEventArgsBase
    {
        string _version;
        string _dir;

        public DownloadEventArgs()
        { }

        public DownloadEventArgs(AppInfo appInfo, string version, string dir)
            : base(appInfo)
        {
            Version = version;
            Directory = dir;
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// Because of this property, the simple name Directory inside this class means this string,
        /// not System.IO.Directory.
        /// </summary>
        public string Directory
        {
            get { return _dir; }
            set { _dir = value; }
        }
    }
}
