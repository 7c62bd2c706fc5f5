using System;

namespace Allabex.Smev.Exceptions
{
    /// <summary>
    /// Исключение, возникающее при ошибки проверки ЭЦП
    /// </summary>
    public class DigitalSignatureException : Exception
    {
        /// <summary>
        /// Создает новый класс исключения
        /// </summary>
        public DigitalSignatureException() : base("")
        {
        }

        /// <summary>
        /// Создает новый класс, соответствующий исключению, с заданным сообщением
        /// </summary>
        /// <param name="message">Сообщение об ошибке</param>
        public DigitalSignatureException(string message) : base(message)
        {
        }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public override string Message
        {
            // An empty or null message falls back to the default text, so the parameterless
            // constructor still gives a readable message.
            get { return String.IsNullOrEmpty(base.Message) ? "ЭЦП не значится в списке доверенных подписей." : base.Message; }
        }
    }
}
