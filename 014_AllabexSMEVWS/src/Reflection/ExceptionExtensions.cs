using System;
using System.Runtime.ExceptionServices;

namespace Allabex.Reflection
{
    /// <summary>
    /// Exception helpers.
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Throws an exception caught elsewhere (on another thread or in a reply) again, keeping
        /// its own stack trace.
        /// </summary>
        public static void RethrowRemoteException(this Exception exception)
        {
            ExceptionDispatchInfo.Capture(exception).Throw();
        }
    }
}
