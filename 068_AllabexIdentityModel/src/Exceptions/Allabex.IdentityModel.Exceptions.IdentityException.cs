/*
 * Serializable exception for identity failures that carries a SourceType; the constructors taking
 * a message set it to NetworkCredentials, while the parameterless one leaves the enum's default
 * until it is assigned.
 */
using System;

namespace Allabex.IdentityModel.Exceptions
{
    [Serializable]
    public class IdentityException : Exception
    {
        public IdentityException()
        {

        }

        public IdentityException(string message)
            : base(message)
        {
            this.SourceType = SourceType.NetworkCredentials;
        }

        public IdentityException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.SourceType = SourceType.NetworkCredentials;
        }

        public SourceType SourceType { get; set; }
    }
}
