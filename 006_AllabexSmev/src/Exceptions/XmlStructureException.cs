using System;

namespace Allabex.Smev.Exceptions
{
    /// <summary>
    /// Исключение, возникающее при ошибке в XML-структуре документа
    /// </summary>
    public class XmlStructureException : Exception
    {
        /// <summary>
        /// Создает новый класс исключения
        /// </summary>
        public XmlStructureException() : base("")
        {
        }

        /// <summary>
        /// Создает новый класс, соответствующий исключению, с заданным сообщением
        /// </summary>
        /// <param name="message">Сообщение об ошибке</param>
        public XmlStructureException(string message) : base(message)
        {
        }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public override string Message
        {
            // An empty or null message falls back to the default text, so the parameterless
            // constructor still gives a readable message.
            get { return String.IsNullOrEmpty(base.Message) ? "Возникла ошибка при проверке структуры XML." : base.Message; }
        }
    }
}
