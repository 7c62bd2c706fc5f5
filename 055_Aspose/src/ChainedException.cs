/*
 * Sealed exception type that passes an optional message and inner exception straight to
 * BaseAppException's constructors.
 */
using System;
internal sealed class ChainedException : BaseAppException
{
    public ChainedException()
    {
    }

    public ChainedException(string message) : base(message)
    {
    }

    public ChainedException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
