using System;

namespace Allabex.Core.Data.Client
{
    /// <summary>
    /// An error the data base's own logic raised (a rule of the application's data broken), with the text meant for the user.
    /// </summary>
    public class ApplDbException : Exception
    {
        public ApplDbException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
