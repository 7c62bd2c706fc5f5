using System;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// An error whose message is meant for the user as it stands.
    /// </summary>
    [Serializable]
    public class UserMessageException : Exception
    {
        public UserMessageException(string message)
            : base(message)
        {
        }

        public UserMessageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The message meant for the user.
        /// </summary>
        public string UserMessage
        {
            get { return Message; }
        }
    }
}
