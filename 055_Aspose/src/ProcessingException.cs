/*
 * A sealed AppException subtype whose constructors only forward the message and inner exception to
 * the base.
 */
using System;

internal sealed class ProcessingException : AppException
{
    public ProcessingException() { }
    
    public ProcessingException(string message) : base(message) { }
    
    public ProcessingException(string message, Exception inner_exception) : base(message, inner_exception) { }
}
