/*
 * Exception type carrying no message or data, with only a parameterless constructor.
 */
using System;

namespace Allabex.WebNext.Core
{
    public class NotRegisteredInDatabaseException : Exception
    {
        public NotRegisteredInDatabaseException() : base()
        {
        }
    }
}
