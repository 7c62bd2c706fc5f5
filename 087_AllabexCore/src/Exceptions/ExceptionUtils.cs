using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Allabex.Core.Exceptions
{
    /// <summary>
    /// What an exception tells the user: its chain, whether it is only informative, its details
    /// for an error report.
    /// </summary>
    public static class ExceptionUtils
    {
        private const int DEFAULT_INDENT = 3;

        /// <summary>
        /// The exception and its inner exceptions, the outermost first.
        /// </summary>
        public static List<Exception> AllExceptions(this Exception exception)
        {
            var result = new List<Exception>();
            for (var current = exception; current != null; current = current.InnerException)
                result.Add(current);
            return result;
        }

        /// <summary>
        /// True when a link of the chain is a soft or authorization exception, or its message
        /// starts with the description of an <see cref="ExceptionType"/>; then
        /// <paramref name="type"/> and <paramref name="message"/> (without that prefix) tell what
        /// to show.
        /// </summary>
        public static bool IsInformativeException(this Exception exception, ref ExceptionType type, ref string message)
        {
            for (var inner = exception; inner != null; inner = inner.InnerException)
            {
                if (inner is SoftException || inner is AuthorizationException)
                {
                    type = ExceptionType.Soft;
                    message = inner.Message;
                    return true;
                }
                foreach (ExceptionType exceptionType in Enum.GetValues(typeof(ExceptionType)))
                {
                    var prefix = Description(exceptionType);
                    if (!string.IsNullOrEmpty(prefix) && inner.Message.StartsWith(prefix, StringComparison.Ordinal))
                    {
                        type = exceptionType;
                        message = inner.Message.Remove(0, prefix.Length).TrimStart();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The type and readable properties of the exception and of each inner exception, each
        /// level indented further.
        /// </summary>
        public static string GetExtendedExceptionDetails(Exception exception)
        {
            var text = new StringBuilder();
            var indent = 0;
            for (var current = exception; current != null; current = current.InnerException, indent++)
            {
                var space = new string(' ', DEFAULT_INDENT * indent);
                var type = current.GetType();
                text.Append(space).AppendLine("Type: " + type.FullName);
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                             .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.Name != "InnerException"))
                {
                    object value;
                    try
                    {
                        value = property.GetValue(current, null);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (value != null)
                        text.Append(space).AppendLine(property.Name + ": " + value);
                }
            }
            return text.ToString();
        }

        private static string Description(ExceptionType type)
        {
            var field = typeof(ExceptionType).GetField(type.ToString());
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? null : attribute.Description;
        }
    }
}
