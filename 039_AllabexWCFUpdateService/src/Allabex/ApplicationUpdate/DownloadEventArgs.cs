using System;

namespace Allabex.ApplicationUpdate
{
    /// <summary>
    /// A download of a version of an application from the upstream update service has started.
    /// </summary>
    [Serializable]
    public class DownloadEventArgs : EventArgs
    {
        public string AppName { get; set; }

        public string Version { get; set; }

        public override string ToString()
        {
            return string.Format("Загрузка версии {0} приложения '{1}'.", Version, AppName);
        }
    }
}
