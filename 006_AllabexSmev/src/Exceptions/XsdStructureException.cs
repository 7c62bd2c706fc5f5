using System;

namespace Allabex.Smev.Exceptions
{
    /// <summary>
    /// Исключение, возникающее при ошибке в VSD-схеме
    /// </summary>
    public class XsdStructureException : Exception
    {
        /// <summary>
        /// Создает новый класс исключения
        /// </summary>
        public XsdStructureException() : base("")
        {
        }

        /// <summary>
        /// Создает новый класс, соответствующий исключению, с заданным сообщением
        /// </summary>
        /// <param name="message">Сообщение об ошибке</param>
        public XsdStructureException(string message) : base(message)
        {
        }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public override string Message
        {
            // An empty or null message falls back to the default text, so the parameterless
            // constructor still gives a readable message.
            get { return String.IsNullOrEmpty(base.Message) ? "Возникла ошибка при проверке структуры XSD-схемы." : base.Message; }
        }
    }
}
