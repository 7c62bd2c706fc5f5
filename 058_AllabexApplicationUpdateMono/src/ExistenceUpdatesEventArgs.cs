/*
 * Tells listeners whether updates exist: built either with a RequiredUpdate flag or with the
 * Exception that stopped the check, so a handler can test Error for null to tell the two cases
 * apart.
 */
namespace Allabex.ApplicationUpdate.Mono
{
    using System;

    [Serializable]
    public class ExistenceUpdatesEventArgs : EventArgs
    {
        bool _RequiredUpdate;
        Exception _Error;

        private ExistenceUpdatesEventArgs()
            : base()
        { }

        public ExistenceUpdatesEventArgs(bool requiredUpdate)
        {
            this.RequiredUpdate = requiredUpdate;
        }

        /// <summary>
        /// RequiredUpdate stays false in the error case.
        /// </summary>
        public ExistenceUpdatesEventArgs(Exception error)
        {
            this.Error = error;
        }

        public bool RequiredUpdate
        {
            get { return _RequiredUpdate; }
            set { _RequiredUpdate = value; }
        }

        public Exception Error
        {
            get { return _Error; }
            set { _Error = value; }
        }
    }
}
