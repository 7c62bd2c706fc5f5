using System;

namespace Allabex.Smev.DomainObjects.Exceptions
{
    /// <summary>
    /// An error of the application service, carried back to the caller in a result.
    /// </summary>
    [Serializable]
    public class ApplicationServiceException : Exception
    {
        public ApplicationServiceException(string message) : base(message)
        {
        }
    }
}
