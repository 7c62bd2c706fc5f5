using System;

namespace Allabex.Core.Exceptions
{
    /// <summary>
    /// The error of a licence restriction: what the licence does not allow (the screens show its message
    /// as the protocol "Ограничение лицензии").
    /// </summary>
    public class LicensingException : Exception
    {
        public LicensingException(string message)
            : base(message)
        {
        }

        public LicensingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
