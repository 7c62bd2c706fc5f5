using System;

namespace Allabex.IDM.Exceptions
{
    /// <summary>
    /// Исключения при ошибках в генераторе паролей
    /// </summary>
    public class PasswordGeneratorException : Exception
    {
        /// <summary>
        /// Raised by the password generator, carrying only a message text.
        /// </summary>
        public PasswordGeneratorException(string text) : base(text)
        {
        }
    }
}
