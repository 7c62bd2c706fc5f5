/*
 * Start-of-check event data that adds nothing to StartedEventArgsBase; its private parameterless
 * constructor makes outside callers pass an AppInfo.
 */
namespace Allabex.ApplicationUpdate.Mono
{
    using System;

    [Serializable]
    public class CheckUpdatesEventArgs : StartedEventArgsBase
    {
        CheckUpdatesEventArgs()
            : base()
        { }

        public CheckUpdatesEventArgs(AppInfo appInfo)
            : base(appInfo)
        {
        }
    }
}
