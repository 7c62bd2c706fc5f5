using System;
using System.Collections.Generic;
using System.Drawing;
using Allabex.ApplicationUpdate.Mono.Forms;
using Allabex.WCF.Common;

namespace Allabex.ApplicationUpdate.Mono
{
    /// <summary>
    /// What the reloader (Reload.exe) needs to apply a downloaded version: the application, the
    /// folder of downloaded files, the version, the settings file and where the progress window
    /// stood. UpdateWorker sends it through the named pipe with BinaryFormatter.
    /// </summary>
    [Serializable]
    public class ReloaderParams
    {
        public ReloaderParams(AppInfo appInfo)
        {
            AppInfo = appInfo;
        }

        public AppInfo AppInfo { get; private set; }

        public ConnectionParams UpdateServer { get; set; }

        public string UpdateVersion { get; set; }

        public string UpdateFilesDir { get; set; }

        public string UpdateConfigFile { get; set; }

        public bool LoggingOn { get; set; }

        public Point ProgressFormLocation { get; set; }

        public List<RichTextBoxItem> ProgressFormProtocol { get; set; }
    }
}
