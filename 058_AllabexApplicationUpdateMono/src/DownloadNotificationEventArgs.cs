/*
 * Lets a handler answer a download notice through the Cancel flag inherited from CancelEventArgs
 * and CloseForm; both are false until a handler sets them.
 */
namespace Allabex.ApplicationUpdate.Mono
{
    using System;
    using System.ComponentModel;

    [Serializable]
    public class DownloadNotificationEventArgs : CancelEventArgs
    {
        bool _closeForm;

        public DownloadNotificationEventArgs()
        { }

        public bool CloseForm
        {
            get { return _closeForm; }
            set { _closeForm = value; }
        }
    }
}
