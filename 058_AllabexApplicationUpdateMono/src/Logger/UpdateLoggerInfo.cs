/*
 * Describes an Update journal by its file path alone. The path travels as XML through Serialize
 * and BaseLoggerInfo.Deserialize, and UpdateLogger uses it for every file operation.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.ApplicationUpdate.Mono.Logger
{
    /// <summary>
    /// Сериализатор журнала Update.
    /// </summary>
    [Serializable]
    public class UpdateLoggerInfo : BaseLoggerInfo
    {
        #region fields

        private string _logFile;

        #endregion

        #region construct/destruct

        private UpdateLoggerInfo()
        { }

        /// <summary>
        /// Конструктор с параметра.
        /// </summary>
        /// <param name="logFile">Файл журнала.</param>
        public UpdateLoggerInfo(string logFile)
        {
            // The path is stored as given, with no check for null, emptiness or existence.
            LogFile = logFile;
        } 

        #endregion

        #region Properties

        /// <summary>
        /// Файл журнала.
        /// </summary>
        public string LogFile
        {
            get { return _logFile; }
            set { _logFile = value; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Клонирование класса.
        /// </summary>
        /// <returns>Копия класса.</returns>
        public override object Clone()
        {
            // Builds a new instance through the private constructor and copies the path, so edits
            // to the copy do not change the original.
            var info = new UpdateLoggerInfo();
            info.LogFile = LogFile;

            return info;
        }
        /// <summary>
        /// Сериализация класса.
        /// </summary>
        public override string Serialize()
        {
            var serializer = new XmlSerializer(typeof(UpdateLoggerInfo));

            var strBuilder = new StringBuilder();

            // Because it writes into a StringBuilder, XmlWriter declares the document as utf-16.
            // Deserialize reads it back through a StringReader.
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
            // Returns the path itself; a null path gives an empty string.
            return String.Format("{0}", LogFile);
        } 

        #endregion
    }
}
