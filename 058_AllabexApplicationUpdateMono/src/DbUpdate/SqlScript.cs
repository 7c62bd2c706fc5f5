using System;
using System.Text;

namespace Allabex.ApplicationUpdate.Mono.DbUpdate
{
    /// <summary>
    /// One update script, either read from a file or loaded from the appupdate_DBSCRIPTS table.
    /// ToString returns FullName, which log and error messages use to identify the script.
    /// </summary>
    [Serializable]
    public class SqlScript
    {
        #region Static members

        /// <summary>
        /// Shared markers for SQL line and block comments. These fields are public and writable, so
        /// changing them affects every user.
        /// </summary>
        static public String CommentLine = "--";
        static public String CommentBlockBegin = "/*";
        static public String CommentBlockEnd = "*/";
        /// <summary>
        /// Code page 1251 is the default for new instances and for stored rows whose ENCODING
        /// column is NULL.
        /// </summary>
        static public Encoding DefaultEncoding = Encoding.GetEncoding(1251);

        #endregion


        #region Private members

        private String _fullName;
        private String _name;
        private DateTime _date;
        private String _text;
        private Encoding _Encoding;
        private String _description;
        private String _minDbVersion;
        private String _maxDbVersion;
        private String _author;
        private DateTime _executed;

        #endregion

        #region Constructors

        public SqlScript()
        {
            // Every new script starts with the default encoding rather than null.
            this.Encoding = DefaultEncoding;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Возвращает или задает имя файла.
        /// </summary>
        public String FullName
        {
            get { return _fullName; }
            set { _fullName = value; }
        }

        /// <summary>
        /// Возвращает или задает имя скрипта.
        /// </summary>
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Возвращает или задает дату скрипта.
        /// </summary>
        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        /// <summary>
        /// Возвращает или задает текст скрипта.
        /// </summary>
        public String Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Возвращает или задает кодировку файла скрипта.
        /// </summary>
        public Encoding Encoding
        {
            get { return _Encoding; }
            set { _Encoding = value; }
        }

        /// <summary>
        /// Возвращает или задает описание скрипта.
        /// </summary>
        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Возвращает или задает минимальную версию БД с которой разрешено использовать данный скрипт.
        /// </summary>
        public String MinDbVersion
        {
            // An empty or null value means no lower bound. If both bounds are empty, the script
            // runs for any version.
            get { return _minDbVersion; }
            set { _minDbVersion = value; }
        }

        /// <summary>
        /// Возвращает или задает максимальную версию БД с которой разрешено использовать данный скрипт.
        /// </summary>
        public String MaxDbVersion
        {
            get { return _maxDbVersion; }
            set { _maxDbVersion = value; }
        }

        /// <summary>
        /// Возвращает или задает дату выполнения скрипта.
        /// </summary>
        public DateTime Executed
        {
            get { return _executed; }
            set { _executed = value; }
        }

        /// <summary>
        /// Автор скрипта.
        /// </summary>
        public String Author
        {
            get { return _author; }
            set { _author = value; }
        }

        #endregion

        /// <summary>
        /// Возвращает полное имя скрипта.
        /// </summary>
        public override String ToString()
        {
            return this.FullName;
        }
    }
}
