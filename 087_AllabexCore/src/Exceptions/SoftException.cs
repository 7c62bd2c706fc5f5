using System;

namespace Allabex.Core.Exceptions
{
    /// <summary>
    /// An error meant for the user: its message is shown as it stands, with an optional
    /// recommendation of what to do, instead of a technical error report.
    /// </summary>
    [Serializable]
    public class SoftException : Exception
    {
        public SoftException(string message)
            : base(message)
        {
        }

        public SoftException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public SoftException(string message, string recommendation)
            : base(message)
        {
            Recommendation = recommendation;
        }

        /// <summary>
        /// What the user can do about the error; null when none is given.
        /// </summary>
        public string Recommendation { get; }
    }
}
