/*
 * A SoftException subclass that only forwards a message and an inner exception to its base.
 */
using Allabex.Core.Exceptions;
using System;

namespace Allabex.WebNext.Core.Models.Error
{
    public class ForceLogoutException : SoftException
    {
        public ForceLogoutException(string message, Exception exception) : base(message, exception)
        {
        }
    }
}
