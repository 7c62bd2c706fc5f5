using Allabex.WCF.Common;

namespace Allabex.ApplicationUpdate.Mono.Logger
{
    /// <summary>
    /// Логгер
    /// </summary>
    public abstract class BaseLogger
    {
        #region Fields

        /// <summary>
        /// Info can be set only by this class and its subclasses, while Rewrite stays writable by
        /// any caller after construction.
        /// </summary>
        private BaseLoggerInfo _baseLoggerInfo;
        private bool _rewrite;

        #endregion

        #region Construct/Destruct

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        protected BaseLogger()
        {
        }
        /// <summary>
        /// Конструктор с установкой свойств.
        /// </summary>
        /// <param name="logInfo">Информация о журнале.</param>
        /// <remarks>Создание журнала с возможность перезаписи.</remarks>
        protected BaseLogger(BaseLoggerInfo logInfo)
            : this(logInfo, true)
        {
        }
        /// <summary>
        /// Конструктор с установкой свойств.
        /// </summary>
        /// <param name="logInfo">Информация о журнале.</param>
        /// <param name="rewrite">Перезаписывать журнал при его создании, если файл существует.</param>
        protected BaseLogger(BaseLoggerInfo logInfo, bool rewrite)
        {
            Info = logInfo;
            Rewrite = rewrite;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Информация о журнале.
        /// </summary>
        public BaseLoggerInfo Info
        {
            get { return _baseLoggerInfo; }
            protected set { _baseLoggerInfo = value; }
        }
        /// <summary>
        /// Перезаписывать журнал при его создании, если файл существует.
        /// </summary>
        public bool Rewrite
        {
            get { return _rewrite; }
            set { _rewrite = value; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Записать строку о ошибке в журнал.
        /// </summary>
        /// <param name="text">Сообщение об ошибке.</param>
        public abstract void WriteEntry(string text);
        /// <summary>
        /// Записать сообщение в журнал.
        /// </summary>
        /// <param name="item">Элемент EventListItem.</param>
        public abstract void WriteEntry(EventListItem item);
        /// <summary>
        /// Записать строку о ошибке в журнал.
        /// </summary>
        /// <param name="text">Сообщение об ошибке.</param>
        public abstract void Write(string text);
        /// <summary>
        /// Записать строку о сообщении в журнал без добавления информации.
        /// </summary>
        /// <param name="text">Сообщение.</param>
        public abstract void WriteLine(string text);
        /// <summary>
        /// Считать журнал.
        /// </summary>
        /// <returns>Журнал.</returns>
        public abstract string Read();

        #endregion
    }
}
