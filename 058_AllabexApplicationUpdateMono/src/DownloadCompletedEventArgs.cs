/*
 * End-of-download event data pairing the base class's AppInfo with a DownloadResult; the private
 * parameterless constructor makes outside callers pass an AppInfo.
 */
namespace Allabex.ApplicationUpdate.Mono
{
    using System;

    [Serializable]
    public class DownloadCompletedEventArgs : CompletedEventArgsBase
    {
        DownloadResult _result;

        DownloadCompletedEventArgs()
            : base()
        { }

        public DownloadCompletedEventArgs(AppInfo appInfo)
            : base(appInfo)
        {
        }

        public DownloadCompletedEventArgs(AppInfo appInfo, DownloadResult result)
            : base(appInfo)
        {
            this.Result = result;
        }

        public DownloadResult Result
        {
            get { return _result; }
            set { _result = value; }
        }
    }
}
