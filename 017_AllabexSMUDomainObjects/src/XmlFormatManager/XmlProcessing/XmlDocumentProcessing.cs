using Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat;
using System.Collections.Generic;
using System.Xml;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing
{
    /// <summary> Обработчик XML документа </summary>
    public class XmlDocumentProcessing : ParentXmlFormat
    {
        /// <summary> XML строка </summary>
        public string XmlString { get; private set; }

        /// <summary> XML документ </summary>
        public XmlDocument Document { get; private set; }

        /// <summary> Контекст обработки </summary>
        public IXmlProcessingContext ProcessingContext { get; private set; }

        /// <summary> Конструктор </summary>
        /// <param name="xmlString"> XML строка </param>
        /// <param name="processingContext"> Контекст обработки </param>
        public XmlDocumentProcessing(string xmlString, IXmlProcessingContext processingContext)
        {
            // The XML is parsed here, so malformed input throws from the constructor, before the
            // processing context is assigned.
            XmlString = xmlString;
            Document = LoadDocument(XmlString);
            ProcessingContext = processingContext;
        }

        /// <summary> Загрузить и возвратить XML документ </summary>
        /// <param name="xml"> XML строка </param>
        /// <returns> XML документ </returns>
        private static XmlDocument LoadDocument(string xml)
        {
            // PreserveWhitespace keeps whitespace nodes exactly as they appear in the incoming
            // string, instead of discarding them on load.
            XmlDocument document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(xml);
            return document;
        }

        /// <summary> Обработка документа </summary>
        /// <returns> Возвращает результат обработки </returns>
        public XmlProcessingResult Processing()
        {
            // Processing starts from the root element, and this document processor also acts as
            // the parent format for that first level.
            return Processing(this, this, new List<XmlElement>() { Document.DocumentElement });
        }

        /// <summary> Обработка документа </summary>
        /// <param name="documentProcessing"> Обработчик XML документа </param>
        /// <param name="parentFormat"> Родительский формат </param>
        /// <param name="elements"> Элементы для обработки </param>
        /// <returns> Возвращает результат обработки </returns>
        private static XmlProcessingResult Processing(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, IEnumerable<XmlElement> elements)
        {
            // Elements are tried in order. The first format that returns a terminal result ends
            // the whole walk.
            foreach (var element in elements)
            {
                var xmlFormat = XmlFormatManager.GetFormat(documentProcessing, parentFormat, element);

                if (xmlFormat != null)
                {
                    var result = xmlFormat.Processing();
                    switch (result)
                    {
                        case XmlProcessingResult.Successful:
                        case XmlProcessingResult.FormatNotFound:
                        case XmlProcessingResult.Fail:
                            // Successful, FormatNotFound and Fail stop processing at once, and any
                            // remaining sibling elements are not visited.
                            return result;
                        case XmlProcessingResult.ProcessingChildElements:
                            // The format has filled its ChildElements; those are walked with the
                            // format itself as their parent. A success or failure from the children
                            // ends the walk; otherwise the loop moves on to the next sibling.
                            var childResult = Processing(documentProcessing, xmlFormat, xmlFormat.ChildElements);
                            if (childResult != XmlProcessingResult.FormatNotFound)
                                return childResult;
                            break;
                    }
                }
            }

            // This is reached for an empty list, when no element has a matching format, or when
            // every match only asked for its children to be processed.
            return XmlProcessingResult.FormatNotFound;
        }
    }
}
