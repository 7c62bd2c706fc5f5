using System.Data;
using System.Linq;
using System.Xml;
using Allabex.SMU.DomainObjects.WS;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat
{
    /// <summary>
    /// Абстрактный класс для XML формата
    /// </summary>
    public abstract class XmlFormat : ParentXmlFormat, IXmlFormat
    {
        /// <summary>
        /// Обработка документа
        /// </summary>
        public abstract XmlProcessingResult Processing();

        /// <summary>
        /// Обработка документа
        /// </summary>
        public XmlDocumentProcessing DocumentProcessing { get; }

        /// <summary>
        /// Родительский XML протокол
        /// </summary>
        public IParentXmlFormat ParentFormat { get; }

        /// <summary>
        /// XML элемент для обработки
        /// </summary>
        public XmlElement Element { get; protected set; }

        /// <summary>
        /// Логгер
        /// </summary>
        public SessionLogger Logger => DocumentProcessing.ProcessingContext.Logger;

        /// <summary>
        /// Конструктор XML формата
        /// </summary>
        /// <param name="documentProcessing">Обработка документа</param>
        /// <param name="parentFormat">Родительский XML формат</param>
        /// <param name="element">XML элемент для обработки</param>
        protected XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
        {
            DocumentProcessing = documentProcessing;
            ParentFormat = parentFormat;
            // The new format registers itself with its parent, which builds up the tree of
            // recognised formats. A null parent is allowed and registers nothing.
            ParentFormat?.ChildFormats.Add(this);
            Element = element;
        }

        /// <summary>
        /// Создать новую строку для всех таблиц в DataSet
        /// </summary>
        /// <param name="data">DataSet</param>
        protected static void NewRow(DataSet data)
        {
            // Adds exactly one empty row to every table, in table order. An empty DataSet adds
            // nothing.
            foreach (var table in data.Tables.Cast<DataTable>())
                table.Rows.Add(table.NewRow());
        }

        /// <summary>
        /// Создать новую строку для таблицы в DataSet по имени таблицы
        /// </summary>
        /// <param name="data">DataSet</param>
        /// <param name="tableName">Имя таблицы</param>
        protected static DataRow NewRow(DataSet data, string tableName)
        {
            // An unknown table name gives a null table, and the overload below then fails on it.
            return NewRow(data.Tables[tableName]);
        }

        /// <summary>
        /// Создать новую строку для таблицы в ДаtаSet
        /// </summary>
        /// <param name="table">Таблица</param>
        protected static DataRow NewRow(DataTable table)
        {
            // The row is attached to the table before it is returned, so callers fill in columns
            // on a row that is already part of the table.
            var row = table.NewRow();
            table.Rows.Add(row);
            return row;
        }
    }
}
