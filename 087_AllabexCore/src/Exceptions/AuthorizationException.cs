using System;

namespace Allabex.Core.Exceptions
{
    /// <summary>
    /// The current user is not signed in or has no right to the operation.
    /// </summary>
    [Serializable]
    public class AuthorizationException : Exception
    {
        public AuthorizationException()
            : base("Не авторизован")
        {
        }

        public AuthorizationException(string message)
            : base(message)
        {
        }
    }
}
