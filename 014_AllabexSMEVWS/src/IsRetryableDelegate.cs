/*
 * Predicate that decides from an exception whether it is retryable.
 */
using System;

namespace Allabex.SMEV.WS
{
    public delegate bool IsRetryableDelegate(Exception ex);
}
