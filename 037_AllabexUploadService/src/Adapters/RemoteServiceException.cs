/*
 * Exception for failures reported by a remote service, with the standard constructors; the
 * protected one rebuilds an instance during serialization, as the Serializable attribute requires.
 */
using System;
using System.Runtime.Serialization;

namespace Allabex.UploadService.Adapters
{
    [Serializable]
    public class RemoteServiceException : Exception
    {
        public RemoteServiceException()
        {
        }

        public RemoteServiceException(string message) : base(message)
        {
        }

        public RemoteServiceException(string message, Exception inner) : base(message, inner)
        {
        }

        protected RemoteServiceException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }
}
