using System;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// An error a WCF service reports to its host.
    /// </summary>
    [Serializable]
    public class ServiceErrorEventArgs : ServiceEventArgsBase
    {
        public ServiceErrorEventArgs(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; private set; }

        public override string ToString()
        {
            return Error != null ? Error.GetExceptionMessage() : string.Empty;
        }
    }
}
