/*
 * Writes a plain-text journal to the file whose path comes from UpdateLoggerInfo. Each write or
 * read opens the file, appends or reads, and closes it again, so no handle is held between calls.
 * Failures inside these methods are sent to the system event log instead of being thrown.
 * Multi-line entries get a timestamp on the first line and a 20-space indent on the others, so the
 * continuation text lines up under the message.
 */
using System;
using System.IO;
using System.Text;
using Allabex.WCF.Common;
using Allabex.WCF.Common.Logging;

namespace Allabex.ApplicationUpdate.Mono.Logger
{
    /// <summary>
    /// Журнал библиотеки Update.
    /// </summary>
    public sealed class UpdateLogger : BaseLogger
    {
        #region construct/destruct

        private UpdateLogger()
        { }
        /// <summary>
        /// Конструктор с параметра.
        /// </summary>
        /// <param name="logInfo">Сериализатор журнала.</param>
        public UpdateLogger(UpdateLoggerInfo logInfo)
            : this(logInfo, true)
        {
        }
        /// <summary>
        /// Конструктор с параметра.
        /// </summary>
        /// <param name="logInfo">Сериализатор журнала.</param>
        /// <param name="rewrite">Перезаписывать журнал при его создании, если файл существует.</param>
        public UpdateLogger(UpdateLoggerInfo logInfo, bool rewrite)
            : base(logInfo, rewrite)
        {
            // With rewrite, which the one-argument constructor passes as true, an existing file is
            // deleted so the journal starts empty. Errors from File.Delete are not caught here and
            // reach the caller of the constructor.
            if (rewrite)
            {
                if (File.Exists(logInfo.LogFile))
                    File.Delete(logInfo.LogFile);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Info is always set from an UpdateLoggerInfo by the public constructors, so the cast
        /// yields a non-null value for them.
        /// </summary>
        private UpdateLoggerInfo LoggerInfo { get { return Info as UpdateLoggerInfo; } } 

        #endregion

        #region public methods

        /// <summary>
        /// Записать строку о событии в журнал.
        /// </summary>
        /// <param name="text">Сообщение  о событии.</param>
        public override void WriteEntry(string text)
        {
            try
            {
                if (!String.IsNullOrEmpty(text))
                {
                    // Splits only on Environment.NewLine, so a message with line breaks from
                    // another platform stays on one physical line.
                    string[] str = text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

                    if (str.Length > 0)
                    {
                        using (StreamWriter sw = File.AppendText(LoggerInfo.LogFile))
                        {
                            for (int i = 0; i < str.Length; i++)
                            {
                                string s = str[i];

                                // The prefix "[dd.MM.yy HH:mm:ss] " is 1 + 17 + 1 + 1 = 20
                                // characters, which matches the PadLeft(20) indent used for the
                                // following lines.
                                if (i == 0)
                                    sw.WriteLine("[{0}] {1}", DateTime.Now.ToString("dd.MM.yy HH:mm:ss"), s);
                                else
                                    sw.WriteLine("".PadLeft(20, ' ') + s);
                            }
                        }
                    }
                }
                else
                {
                    // Null or empty text writes an empty line, which separates entries in the
                    // file.
                    using (StreamWriter sw = File.AppendText(LoggerInfo.LogFile))
                    {
                        sw.WriteLine();
                    }
                }
            }
            catch (Exception e)
            {
                WriteErrorToSystemEventLog(e);
            }
        }
        /// <summary>
        /// Записать элемент EventListItem в журнал.
        /// </summary>
        /// <param name="item">Элемент EventListItem</param>
        public override void WriteEntry(EventListItem item)
        {
            try
            {
                if (item != null)
                {
                    // The text is taken from EventObject.ToString() and stamped with item.Time,
                    // not the current time. A null EventObject throws inside the try, and the
                    // error goes to the system event log.
                    var str = item.EventObject.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);

                    if (str.Length > 0)
                    {
                        using (StreamWriter sw = File.AppendText(LoggerInfo.LogFile))
                        {
                            for (int i = 0; i < str.Length; i++)
                            {
                                string s = str[i];

                                if (i == 0)
                                    sw.WriteLine("[{0}] {1}", item.Time.ToString("dd.MM.yy HH:mm:ss"), s);
                                else
                                    sw.WriteLine("".PadLeft(20, ' ') + s);
                            }
                        }
                    }
                }
                else
                {
                    // A null item writes an empty line, as the string overload does for empty
                    // text.
                    using (StreamWriter sw = File.AppendText(LoggerInfo.LogFile))
                    {
                        sw.WriteLine();
                    }
                }
            }
            catch (Exception e)
            {
                WriteErrorToSystemEventLog(e);
            }
        }
        /// <summary>
        /// Записать строку в журнал.
        /// </summary>
        /// <param name="text">Строка, которая должна быть записана в журнал.</param>
        public override void Write(string text)
        {
            try
            {
                // Appends the raw text with no timestamp and no line break, so the next write
                // continues the same line.
                using (StreamWriter sw = File.AppendText(LoggerInfo.LogFile))
                {
                    sw.Write(text);
                }
            }
            catch (Exception e)
            {
                WriteErrorToSystemEventLog(e);
            }
        }
        /// <summary>
        /// Записать строку в журнал.
        /// </summary>
        public override void WriteLine(string text)
        {
            try
            {
                // Appends the text with a line break but without the timestamp and indent that
                // WriteEntry adds.
                using (StreamWriter sw = File.AppendText(LoggerInfo.LogFile))
                {
                    sw.WriteLine(text);
                }
            }
            catch (Exception e)
            {
                WriteErrorToSystemEventLog(e);
            }
        }
        /// <summary>
        /// Считать журнал.
        /// </summary>
        /// <returns>Журнал.</returns>
        public override string Read()
        {
            // Stays empty when the file is missing or cannot be read; the error is logged instead
            // of thrown.
            string str = string.Empty;
            try
            {
                var sb = new StringBuilder();
                string s;

                // Each line is followed by Environment.NewLine, so line breaks are normalised to
                // the platform separator.
                using (StreamReader sr = File.OpenText(LoggerInfo.LogFile))
                {
                    while ((s = sr.ReadLine()) != null)
                    {
                        sb.AppendLine(s);
                    }
                }

                str = sb.ToString();
            }
            catch (Exception e)
            {
                WriteErrorToSystemEventLog(e);
            }

            return str;
        }

        #endregion

        #region helpers

        private void WriteErrorToSystemEventLog(Exception error)
        {
            // All caught exceptions in this class are reported under the product name from
            // AppHostInfo.
            SystemEventLog.WriteError(AppHostInfo.ProductName, error);
        }

        #endregion

        #region override members

        /// <summary>
        /// Получить строковое значение класса.
        /// </summary>
        /// <returns>Строковое значение класса.</returns>
        public override string ToString()
        {
            // Shows the log file path through UpdateLoggerInfo.ToString(); a null Info formats as
            // an empty string.
            return String.Format("{0}", LoggerInfo);
        } 

        #endregion
    }
}
