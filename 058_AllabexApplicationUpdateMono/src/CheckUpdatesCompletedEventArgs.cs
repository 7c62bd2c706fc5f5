/*
 * Carries the outcome of an update check: the AppInfo kept by the base class plus a
 * CheckUpdatesResult, given at construction or set later.
 */
namespace Allabex.ApplicationUpdate.Mono
{
    using System;

    [Serializable]
    public class CheckUpdatesCompletedEventArgs : CompletedEventArgsBase
    {
        CheckUpdatesResult _result;

        /// <summary>
        /// The parameterless constructor is private, so outside code must always supply an AppInfo.
        /// </summary>
        CheckUpdatesCompletedEventArgs()
            : base()
        { }

        public CheckUpdatesCompletedEventArgs(AppInfo appInfo)
            : base(appInfo)
        {
        }

        public CheckUpdatesCompletedEventArgs(AppInfo appInfo, CheckUpdatesResult result)
            : base(appInfo)
        {
            this.Result = result;
        }

        public CheckUpdatesResult Result
        {
            get { return _result; }
            set { _result = value; }
        }
    }
}
