using System.Collections.Generic;
using System.Xml;
using Allabex.SMEV.Service.XmlFormatManager.XmlFormat;

namespace Allabex.SMEV.Service.XmlFormatManager.XmlProcessing
{
    /// <summary>
    /// Процесс обработки документа/сообщения.
    /// </summary>
    public class XmlDocumentProcessing : ParentXmlFormat
    {
        /// <summary>
        /// XML-строка для разбора.
        /// </summary>
        public string XmlString { get; }

        /// <summary>
        /// XML-документ.
        /// </summary>
        public XmlDocument Document { get; }

        /// <summary>
        /// Контекст обработки.
        /// </summary>
        public IXmlProcessingContext ProcessingContext { get; }

        /// <summary>
        /// Создает процесс обработки документа/сообщения.
        /// </summary>
        /// <param name="xmlString">XML-строка для разбора.</param>
        /// <param name="processingContext">Контекст обработки.</param>
        public XmlDocumentProcessing(string xmlString, IXmlProcessingContext processingContext)
        {
            XmlString         = xmlString;
            Document          = LoadDocument(XmlString);
            ProcessingContext = processingContext;
        }

        private static XmlDocument LoadDocument(string xml)
        {
            // A null XmlResolver stops external entities and DTDs from being fetched.
            // PreserveWhitespace keeps the text exactly as received, which matters if signatures
            // are checked.
            var document                    = new XmlDocument {PreserveWhitespace = true, XmlResolver = null};
            document.LoadXml(xml);
            return document;
        }


        /// <summary>
        /// Процесс обработки документа/сообщения.
        /// </summary>
        /// <returns>Результат обработки.</returns>
        public XmlProcessingResult Processing()
        {
            // The document itself acts as the root parent, so top-level formats are added to its
            // ChildFormats.
            return Processing(this, this, new List<XmlElement>{ Document.DocumentElement });
        }

        private static XmlProcessingResult Processing(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, IEnumerable<XmlElement> elements)
        {
            foreach (var element in elements)
            {
                var xmlFormat      = XmlFormatManager.GetFormat(documentProcessing, parentFormat, element);
                if (xmlFormat == null) continue;

                var processingStep = xmlFormat.Processing();

                switch (processingStep)
                {
                    case XmlProcessingResult.Successful:
                    case XmlProcessingResult.FormatNotFound:
                    case XmlProcessingResult.Fail:
                        return processingStep;
                    case XmlProcessingResult.ProcessingChildElements:
                        // A success or failure found in children is returned to the caller; otherwise
                        // the loop carries on with the next sibling.
                        var childStep = Processing(documentProcessing, xmlFormat, xmlFormat.ChildElements);
                        if (childStep != XmlProcessingResult.FormatNotFound) return childStep;
                        break;
                }
            }

            // This is also returned when elements is empty or when every format only asked for its
            // children to be processed.
            return XmlProcessingResult.FormatNotFound;
        }
    }
}
