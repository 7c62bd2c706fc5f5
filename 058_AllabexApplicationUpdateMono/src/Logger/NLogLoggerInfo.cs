using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using NLog;
using NLog.Layouts;
using NLog.Targets;
using NLog.Config;

namespace Allabex.ApplicationUpdate.Mono.Logger
{
    /// <summary>
    /// Сериализатор журнала NLog.
    /// </summary>
    [Serializable]
    public class NLogLoggerInfo : BaseLoggerInfo
    {
        #region fields

        private NLog.Logger _logger;
        private string _name;
        private string _fileName;
        private string _layout;
        private long _archiveAboveSize;
        private ArchiveNumberingMode _archiveNumberingMode;
        private string _archiveFileName;
        private int _maxArchiveFiles;


        #endregion

        #region construct/destruct

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        public NLogLoggerInfo()
        {
        }

        /// <summary>
        /// Логгер
        /// </summary>
        [XmlIgnore]
        public NLog.Logger Logger
        {
            get { return _logger; }
            private set { _logger = value; }
        }

        /// <summary>
        /// Конструктор с параметра.
        /// </summary>
        /// <param name="logger">Логгер для сериализации.</param>
        public NLogLoggerInfo(NLog.Logger logger)
        {
            Logger = logger;

            FileTarget ft = null;

            // The logger name must equal a rule's name pattern exactly, ignoring case; wildcard
            // patterns that would match are not recognized.
            foreach (var rule in logger.Factory.Configuration.LoggingRules.Where(loggingRule => loggingRule.LoggerNamePattern.Equals(logger.Name, StringComparison.OrdinalIgnoreCase)))
            {
                // The first rule that has a FileTarget wins, and only its first file target is
                // taken.
                ft = rule.Targets.OfType<FileTarget>().FirstOrDefault();

                if (ft != null)
                    break;
            }

            // A logger with no file target reachable through its own rules is rejected, so the
            // constructor can be used only with file-configured loggers.
            if (ft == null)
                throw new ArgumentException(String.Format("Неправильный формат логгера {0}.", logger.Name), "Logger");

            Name = ft.Name;
            // These casts assume plain SimpleLayout values; any other layout type throws
            // InvalidCastException, and an unset ArchiveFileName is kept as null.
            FileName = ((SimpleLayout)ft.FileName).Text;
            Layout = ((SimpleLayout)ft.Layout).Text;

            ArchiveAboveSize = ft.ArchiveAboveSize;
            ArchiveNumbering = ft.ArchiveNumbering;
            ArchiveFileName = ft.ArchiveFileName == null ? null : ((SimpleLayout)ft.ArchiveFileName).Text;
            MaxArchiveFiles = ft.MaxArchiveFiles;
        }

        /// <summary>
        /// Имя журнала.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Имя файла.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// Формат журнала.
        /// </summary>
        /// <remarks>${longdate}|${level:uppercase=true}|${logger}|${message}</remarks>
        public string Layout
        {
            get { return _layout; }
            set { _layout = value; }
        }

        /// <summary>
        /// Размер архива.
        /// </summary>
        public long ArchiveAboveSize
        {
            get { return _archiveAboveSize; }
            set { _archiveAboveSize = value; }
        }
        /// <summary>
        /// Отметка архива.
        /// </summary>
        public ArchiveNumberingMode ArchiveNumbering
        {
            get { return _archiveNumberingMode; }
            set { _archiveNumberingMode = value; }
        }
        /// <summary>
        /// Имя файла архива.
        /// </summary>
        public string ArchiveFileName
        {
            get { return _archiveFileName; }
            set { _archiveFileName = value; }
        }
        /// <summary>
        /// Максимальное количество архивов.
        /// </summary>
        public int MaxArchiveFiles
        {
            get { return _maxArchiveFiles; }
            set { _maxArchiveFiles = value; }
        } 

        #endregion

        #region public methods

        /// <summary>
        /// Клонирование класса.
        /// </summary>
        /// <returns>Копия класса.</returns>
        public override object Clone()
        {
            // Clone copies the current property values and the Logger reference, so it also
            // works on a deserialized instance and keeps any edits made to the properties.
            return MemberwiseClone();
        }
        /// <summary>
        /// Создать журнал <see cref="FileTarget"/>.
        /// </summary>
        /// <returns><see cref="FileTarget"/></returns>
        public FileTarget CreateFileTarget()
        {
            // This builds a fresh target from the stored settings only, so it is the counterpart
            // of the constructor that reads a target.
            var ft = new FileTarget();
            ft.Name = Name;
            ft.FileName = FileName;
            ft.Layout = Layout;

            ft.ArchiveAboveSize = ArchiveAboveSize;
            ft.ArchiveNumbering = ArchiveNumbering;
            ft.ArchiveFileName = ArchiveFileName;
            ft.MaxArchiveFiles = MaxArchiveFiles;

            return ft;
        }
        /// <summary>
        /// Сериализация класса.
        /// </summary>
        public override string Serialize()
        {
            // The Logger property is excluded by XmlIgnore, so only the file and archive settings
            // survive a serialize/deserialize round trip.
            var serializer = new XmlSerializer(typeof(NLogLoggerInfo));

            var strBuilder = new StringBuilder();

            using (var writer = XmlWriter.Create(strBuilder))
            {
                serializer.Serialize(writer, this);
            }

            return strBuilder.ToString();
        }
        /// <summary>
        /// Получить строковое значение класса.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}", FileName);
        } 

        #endregion
    }
}
