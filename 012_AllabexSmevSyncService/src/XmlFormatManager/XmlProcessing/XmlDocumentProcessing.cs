using System.Collections.Generic;
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Soap;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing
{
    /// <summary>
    /// Обработка документа
    /// </summary>
    public class XmlDocumentProcessing : ParentXmlFormat
    {
        #region Properties

        /// <summary>
        /// XML документ строкой
        /// </summary>
        public string XmlString { get; private set; }

        /// <summary>
        /// XML документ
        /// </summary>
        public XmlDocument Document { get; private set; }

        /// <summary>
        /// Контекст процесса обработки
        /// </summary>
        public IXmlProcessingContext ProcessingContext { get; private set; }

        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="xmlString">XML документ строкой</param>
        /// <param name="processingContext">Контекст процесса обработки</param>
        public XmlDocumentProcessing(string xmlString, IXmlProcessingContext processingContext)
        {
            // The raw string is kept next to the parsed document, so later steps can still read
            // the original text.
            XmlString = xmlString;
            Document = LoadDocument(XmlString);
            ProcessingContext = processingContext;
        }

        /// <summary>
        /// Загрузить документ
        /// </summary>
        /// <param name="xml">XML документ строкой</param>
        private static XmlDocument LoadDocument(string xml)
        {
            // Whitespace is kept so the document's text stays as it was received, with no nodes
            // reformatted.
            var result = new XmlDocument { PreserveWhitespace = true };
            result.LoadXml(xml);
            return result;
        }

        /// <summary>
        /// Обработка документа
        /// </summary>
        /// <returns>Результат обработки</returns>
        public XmlProcessingResult Processing()
        {
            // The walk starts from the root element, with this object acting as the parent format
            // of the first level.
            return Processing(this, this, new List<XmlElement> { Document.DocumentElement });
        }

        /// <summary>
        /// Обработка документа
        /// </summary>
        /// <param name="documentProcessing">Обработка документа</param>
        /// <param name="parentFormat">Родительский формат</param>
        /// <param name="elements">Список элементов для обработки</param>
        /// <returns>Результат обработки</returns>
        private static XmlProcessingResult Processing(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, IEnumerable<XmlElement> elements)
        {
            foreach (var element in elements)
            {
                // Elements that no format recognises return null and are skipped; the walk moves
                // on to their siblings and never descends into them.
                var format = XmlFormatManager.GetFormat(documentProcessing, parentFormat, element);
                if (format == null)
                    continue;
                var result = format.Processing();

                #region Проверка результата обработки формата

                switch (result)
                {
                    // Если обработка выполнена, то завершить обработку XML
                    case XmlProcessingResult.Successful:
                    // FormatNotFound from a format ends the whole walk at once, in the same way as
                    // Successful or Fail.
                    case XmlProcessingResult.FormatNotFound:
                    // Если произошла ошибка, то завершить обработку XML
                    case XmlProcessingResult.Fail:
                        return result;

                    // Обрабатывать дочернии элементы
                    // Если нет финального формата для обработки, 
                    // то обрабатывать дочернии элементы
                    case XmlProcessingResult.ProcessingChildElements:
                        // A Successful or Fail deep in the tree stops the loop at this level;
                        // otherwise the loop goes on to the next sibling.
                        var childResult = Processing(documentProcessing, format, format.ChildElements);
                        if (childResult == XmlProcessingResult.Successful || childResult == XmlProcessingResult.Fail)
                            return childResult;
                        break;
                }

                #endregion
            }
            // Reached when the list is empty or when no element returned a final result; this
            // includes levels whose children were fully processed.
            return XmlProcessingResult.FormatNotFound;
        }
    }
}
