/*
 * Exception thrown by WideInteger division when the divisor is zero, typed as an
 * InvalidOperationException.
 */
using System;

internal sealed class WideIntegerDivideException : InvalidOperationException
{
    public WideIntegerDivideException(string message) : base(message)
    {
    }
}
