using System;

namespace Allabex.SMU.DomainObjects.WS
{
    /// <summary>
    /// Лог сессии.
    /// </summary>
    public class SessionLog
    {
        /// <summary>
        /// Конструктор для пустой строки.
        /// </summary>
        public SessionLog()
        {
            // Each record's DateTime is taken in local time when the record is created. It stamps
            // the log line and prefixes the attached file's name. This record writes a blank line,
            // leaves Text null and attaches no file.
            Type = SessionLogType.NewLine;
        }

        /// <summary>
        /// Конструктор для информационных строк.
        /// </summary>
        /// <param name="text">Текст записи.</param>
        public SessionLog(SessionLogType type, string text)
        {
            Type = type;
            Text = text;
        }

        /// <summary>
        /// Конструктор для исключений.
        /// </summary>
        /// <param name="text">Текст записи.</param>
        /// <param name="exception">Исключение.</param>
        public SessionLog(string text, Exception exception)
        {
            Type = SessionLogType.Error;
            // An empty text is replaced by the exception message, so exception must not be null in
            // that case.
            Text = string.IsNullOrEmpty(text) ? exception.Message : text;
            Exception = exception;
            // Exception details are attached as Exception.txt in Windows-1251, the same code page
            // as the main log file.
            File = new SessionFile(
                "Exception.txt",
                Core.Exceptions.ExceptionUtils.GetExtendedExceptionDetails(exception),
                System.Text.Encoding.GetEncoding(1251));
        }

        /// <summary>
        /// Конструктор для бинарных файлов.
        /// </summary>
        /// <param name="text">Текст записи.</param>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="fileData">Данные файла.</param>
        public SessionLog(SessionLogType type, string text, string fileName, byte[] fileData)
        {
            Type = type;
            Text = text;
            File = new SessionFile(fileName, fileData);
        }

        /// <summary>
        /// Конструктор для xml и других текстовых файлов.
        /// </summary>
        /// <param name="text">Текст записи.</param>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="fileContent">Содержимое файла.</param>
        /// <param name="fileEncoding">Кодировка файла.</param>
        public SessionLog(SessionLogType type, string text, string fileName, string fileContent,
            System.Text.Encoding fileEncoding)
        {
            Type = type;
            Text = text;
            File = new SessionFile(fileName, fileContent, fileEncoding);
        }

        /// <summary>
        /// Дата и время лога.
        /// </summary>
        public readonly DateTime DateTime = DateTime.Now;

        /// <summary>
        /// Тип лога.
        /// </summary>
        public SessionLogType Type { get; }

        /// <summary>
        /// Текст записи.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Исключение.
        /// </summary>
        public Exception Exception { get; }

        /// <summary>
        /// Файл в логе.
        /// </summary>
        public SessionFile File { get; }
        /// <summary>
        /// Есть ли файл в логе.
        /// </summary>
        public bool HasFile
        {
            // True for records built with a file and for every exception record.
            get { return File != null; }
        }

        /// <summary>
        /// Представляет запись лога в виде строки.
        /// </summary>
        /// <returns>Строка.</returns>
        public override string ToString()
        {
            // The exception message is appended after the text. When the text was empty it was
            // already the message, so the message appears twice.
            var str = Text;
            if (Exception != null)
                str = $"{str} {Exception.Message}";

            return str;
        }
    }
}
