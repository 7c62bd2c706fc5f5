using System.Data;
using System.Xml;
using Allabex.SMEV.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils;

namespace Allabex.SMEV.Service.XmlFormatManager.XmlFormat
{
    /// <summary>
    /// Базовый класс форматов XML.
    /// </summary>
    public abstract class XmlFormat : ParentXmlFormat, IXmlFormat
    {
        /// <summary>
        /// Процесс обработки документа/сообщения.
        /// </summary>
        public abstract XmlProcessingResult Processing();

        /// <summary>
        /// Текущий процесс обработки документа.
        /// </summary>
        public XmlDocumentProcessing DocumentProcessing { get; }

        /// <summary>
        /// Родительский формат XML.
        /// </summary>
        public IParentXmlFormat ParentFormat { get; }


        /// <summary>
        /// Элемент XML для обработки.
        /// </summary>
        public XmlElement Element { get; protected set; }

        /// <summary>
        /// Логер сессии.
        /// </summary>
        public SessionLogger Logger
        {
            // This throws if ProcessingContext is null, because the context is not checked when it
            // is set.
            get => DocumentProcessing.ProcessingContext.Logger;
        }





        /// <summary>
        /// Создает формат XML.
        /// </summary>
        /// <param name="documentProcessing">Процесс обработки документа.</param>
        /// <param name="parentFormat">Родительский формат.</param>
        /// <param name="element">Элемент XML для обработки.</param>
        protected XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
        {
            DocumentProcessing = documentProcessing;
            ParentFormat       = parentFormat;
            // Registration happens in the constructor, so each created format is linked to its
            // parent before Processing runs.
            ParentFormat?.ChildFormats.Add(this);
            Element            = element;
        }


        /// <summary>
        /// Создает и возвращает и возвращает новую строку заданной таблицы данных.
        /// </summary>
        /// <param name="data">Набор данных.</param>
        /// <param name="tableName">Имя таблицы данных.</param>
        /// <returns>Строка таблицы данных.</returns>
        protected static DataRow NewRow(DataSet data, string tableName)
        {
            // An unknown table name yields null, and NewRow then throws.
            var table = data.Tables[tableName];
            return NewRow(table);
        }

        /// <summary>
        /// Создает и возвращает и возвращает новую строку заданной таблицы данных.
        /// </summary>
        /// <param name="table">Таблица данных.</param>
        /// <returns>Строка таблицы данных.</returns>
        protected static DataRow NewRow(DataTable table)
        {
            var row        = table.NewRow();
            // The row is attached to the table at once, so callers fill it in after it is already
            // part of Rows.
            table.Rows.Add(row);
            return row;
        }
    }
}
