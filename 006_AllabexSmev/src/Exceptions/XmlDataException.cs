/*
 * Exception for invalid input parameters; when created without a message or with an empty one,
 * Message returns a fixed default text instead.
 */
using System;

namespace Allabex.Smev.Exceptions
{
    public class XmlDataException : Exception
    {
        public XmlDataException()
            : base("")
        {
        }

        public XmlDataException(string message)
            : base(message)
        {
        }

        public override string Message
        {
            get
            {
                return string.IsNullOrEmpty(base.Message) ? "Возникла ошибка при проверке входных параметров." : base.Message;
            }
        }
    }
}
