using System;
using System.Text;

namespace Allabex.Core.Exceptions
{
    public static class ExceptionDetailsExtensions
    {
        /// <summary>
        /// The text of the exception for a log: type, message and stack trace of it and of each inner
        /// exception, outermost first.
        /// </summary>
        public static string FormatExceptionDetails(this Exception exception)
        {
            var sb = new StringBuilder();
            for (var current = exception; current != null; current = current.InnerException)
            {
                sb.AppendLine(current.GetType().FullName + ": " + current.Message);
                if (current.StackTrace != null)
                    sb.AppendLine(current.StackTrace);
            }
            return sb.ToString();
        }
    }
}
