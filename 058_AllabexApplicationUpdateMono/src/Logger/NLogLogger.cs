using System;
using NLog;
using NLog.Config;
using Allabex.WCF.Common;
using NLog.Targets;

namespace Allabex.ApplicationUpdate.Mono.Logger
{
    /// <summary>
    /// Обертка логгера NLog с приминением журнала разработчика.
    /// </summary>
    public class NLogLogger : BaseLogger
    {
        #region fields

        private NLog.Logger m_logger;

        #endregion

        #region construct/destruct

        private NLogLogger()
        { }
        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        /// <param name="logger">Журнал NLog.</param>
        public NLogLogger(NLog.Logger logger)
            : base(new NLogLoggerInfo(logger))
        {
            // The same NLog logger instance is used to build the info and then stored for writing.
            m_logger = logger;
        }
        /// <summary>
        /// Конструктор с параметра.
        /// </summary>
        /// <param name="logInfo">Сериализатор журнала.</param>
        ///  <remarks>Создание журнала в режиме перезаписи.</remarks>
        public NLogLogger(NLogLoggerInfo logInfo)
            : this(logInfo, true)
        {
        }
        /// <summary>
        /// Конструктор с параметра.
        /// </summary>
        /// <param name="logInfo">Сериализатор журнала.</param>
        /// <param name="rewrite">Перезаписывать журнал при его создании, если файл существует.</param>
        public NLogLogger(NLogLoggerInfo logInfo, bool rewrite)
            : base(logInfo, rewrite)
        {
            // A live logger in the info takes priority; after XML deserialization Logger is null,
            // because it is XmlIgnore, so the target is rebuilt from the stored settings.
            if (logInfo.Logger != null)
            {
                m_logger = logInfo.Logger;
            }
            else
            {
                // The file target is added to the process-wide NLog configuration with an Info-level
                // rule for this logger's name only, so other loggers and targets keep their settings.
                LoggingConfiguration config = LogManager.Configuration ?? new LoggingConfiguration();
                var target = logInfo.CreateFileTarget();
                config.AddTarget(logInfo.Name, target);
                config.LoggingRules.Add(new LoggingRule(logInfo.Name, LogLevel.Info, target));
                LogManager.Configuration = config;
                m_logger = LogManager.GetLogger(logInfo.Name);
            }
        }
        /// <summary>
        /// Конструктор с параметра.
        /// </summary>
        /// <param name="logInfo">Сериализатор журнала.</param>
        /// <param name="mLogger">Журнал NLog.</param>
        public NLogLogger(BaseLoggerInfo logInfo, NLog.Logger mLogger)
            : base(logInfo)
        {
            m_logger = mLogger;
        }

        /// <summary>
        /// Конструктор с параметра.
        /// </summary>
        /// <param name="logInfo">Сериализатор журнала.</param>
        /// <param name="rewrite">Перезаписывать журнал при его создании, если файл существует.</param>
        /// <param name="mLogger">Журнал NLog.</param>
        public NLogLogger(BaseLoggerInfo logInfo, bool rewrite, NLog.Logger mLogger)
            : base(logInfo, rewrite)
        {
            m_logger = mLogger;
        } 

        #endregion

        #region Properties

        /// <summary>
        /// This is null when Info is not NLogLoggerInfo, which is possible through the
        /// BaseLoggerInfo constructors; ToString then throws.
        /// </summary>
        private NLogLoggerInfo LoggerInfo { get { return Info as NLogLoggerInfo; } }

        #endregion

        #region public methods

        /// <summary>
        /// Записать строку о ошибке в журнал.
        /// </summary>
        /// <param name="text">Сообщение об ошибке.</param>
        public override void WriteEntry(string text)
        {
            m_logger.Info(text);
        }
        /// <summary>
        /// Записать строку о ошибке в журнал.
        /// </summary>
        /// <param name="item">Элемент EventListItem.</param>
        public override void WriteEntry(EventListItem item)
        {
            // Only EventObject is logged; item.Time is ignored, so NLog stamps the write time
            // instead.
            m_logger.Info(item.EventObject);
        }
        /// <summary>
        /// Записать строку о ошибке в журнал.
        /// </summary>
        /// <param name="text">Сообщение об ошибке.</param>
        public override void Write(string text)
        {
            // Calling Write on this logger always throws.
            throw new NotImplementedException();
        }
        /// <summary>
        /// Записать строку о сообщении в журнал без добавления информации.
        /// </summary>
        /// <param name="text">Сообщение.</param>
        public override void WriteLine(string text)
        {
            m_logger.Info(text);
        }
        /// <summary>
        /// Считать журнал.
        /// </summary>
        /// <returns>Журнал.</returns>
        public override string Read()
        {
            // The log cannot be read back through this wrapper, so callers get null.
            return null;
        }
        /// <summary>
        /// Получить строковое значение класса.
        /// </summary>
        public override string ToString()
        {
            return LoggerInfo.ToString();
        }

        #endregion
    }
}
