/*
 * Sealed exception whose constructors pass an optional message and inner cause straight to
 * Exception.
 */
using System;

sealed class OperationFailedException : Exception {
    public OperationFailedException() { }
    public OperationFailedException(string Desc) : base(Desc) { }
    public OperationFailedException(string Desc, Exception e) : base(Desc, e) { }

}
