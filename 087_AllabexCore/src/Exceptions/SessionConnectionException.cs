using System;

namespace Allabex.Core.Exceptions
{
    /// <summary>
    /// The session could not be connected to its database for work: the connect was refused (e.g. the
    /// licence server gave no licence); the message is the reason, shown to the user as it stands.
    /// </summary>
    [Serializable]
    public class SessionConnectionException : SoftException
    {
        public SessionConnectionException(string message)
            : base(message)
        {
        }
    }
}
