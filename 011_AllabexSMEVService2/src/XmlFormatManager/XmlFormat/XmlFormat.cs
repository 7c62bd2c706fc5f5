using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils;
using System.Data;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat
{
    /// <summary>
    /// Сведения об XML-формате.
    /// XML-формат характеризуется определенным порядком XmlElement в документе XML.
    /// </summary>
    public abstract class XmlFormat : ParentXmlFormat, IXmlFormat
    {
        /// <summary>
        /// Асинхронная операция обработки XML-формата.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>Результат обработки XML-формата.</returns>
        public abstract Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken);

        public XmlDocumentProcessing DocumentProcessing { get; }
        public IParentXmlFormat? ParentFormat { get; }
        public XmlElement Element { get; }
        /// <summary>
        /// Null when the processing context has no logger set.
        /// </summary>
        public SessionLogger Logger => DocumentProcessing.ProcessingContext.Logger;

        public XmlFormatDeps Deps { get; }

        /// <summary>
        /// Сведения об XML-формате и обработке документов, содержащих этот формат.
        /// </summary>
        /// <param name="documentProcessing">Сведения об обработке XML-документа, который содержит Element.</param>
        /// <param name="parentFormat">Сведения об XML-формате родительского XmlElement.</param>
        /// <param name="element">XmlElement, который характеризуется форматом.</param>
        protected XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat? parentFormat, XmlElement element, XmlFormatDeps deps)
        {                        
            // Constructing a format with a parent adds it to that parent's ChildFormats as a side
            // effect.
            this.DocumentProcessing = documentProcessing;

            this.ParentFormat = parentFormat;
            this.ParentFormat?.ChildFormats.Add(this);

            this.Element = element;

            this.Deps = deps;
        }

        protected static DataRow NewRow(DataSet data, string tableName)
        {
            // Throws NullReferenceException in the overload below when the table is missing from
            // the set.
            var table = data.Tables[tableName];
            return NewRow(table);
        }

        protected static DataRow NewRow(DataTable table)
        {
            // The new row is appended to the table at once, before any of its fields are set.
            var row = table.NewRow();
            table.Rows.Add(row);
            return row;
        }

        protected static object NullToDBNull(object? value)
        {
            return value ?? DBNull.Value;
        }
    }

}
