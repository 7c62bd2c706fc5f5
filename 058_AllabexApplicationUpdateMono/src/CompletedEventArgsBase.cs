/*
 * Common base for "completed" event arguments: it stores the AppInfo the operation ran for,
 * settable only by subclasses, and formats itself as that AppInfo's text.
 */
namespace Allabex.ApplicationUpdate.Mono
{
    using System;

    [Serializable]
    public abstract class CompletedEventArgsBase : EventArgs
    {
        AppInfo _appInfo;

        protected CompletedEventArgsBase()
        { }

        protected CompletedEventArgsBase(AppInfo appInfo)
        {
            this.AppInfo = appInfo;
        }

        public AppInfo AppInfo
        {
            get { return _appInfo; }
            protected set { _appInfo = value; }
        }

        public override string ToString()
        {
            // string.Format turns a null AppInfo into an empty string instead of throwing.
            return string.Format("{0}", this.AppInfo);
        }
    }
}
