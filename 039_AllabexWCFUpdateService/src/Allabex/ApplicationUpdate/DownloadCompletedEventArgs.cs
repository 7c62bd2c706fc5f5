using System;

namespace Allabex.ApplicationUpdate
{
    /// <summary>
    /// A download of a version of an application from the upstream update service has ended;
    /// Error is set when it failed.
    /// </summary>
    [Serializable]
    public class DownloadCompletedEventArgs : EventArgs
    {
        public string AppName { get; set; }

        public string Version { get; set; }

        public Exception Error { get; set; }

        public override string ToString()
        {
            return Error == null
                ? string.Format("Версия {0} приложения '{1}' загружена.", Version, AppName)
                : string.Format("Ошибка загрузки версии {0} приложения '{1}': {2}", Version, AppName, Error.Message);
        }
    }
}
