/*
 * Parses an XML string once at construction, then walks it from the root element, asking
 * XmlFormatMgr for each element's format and running it. The object itself is the parent of the
 * top-level format. When a format returns ProcessingChildElements, its ChildElements are walked
 * the same way, depth first.
 */
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing
{
    /// <summary>
    /// Обработка XML-документа.
    /// </summary>
    public class XmlDocumentProcessing : ParentXmlFormat
    {
        private readonly XmlFormatMgr m_xmlFormatMgr;

        public string XmlString { get; }
        public XmlDocument? Document { get; }
        public IXmlProcessingContext ProcessingContext { get; }

        public XmlDocumentProcessing(XmlFormatMgr xmlFormatMgr, string xmlString, IXmlProcessingContext processingContext)
        {
            m_xmlFormatMgr = xmlFormatMgr;
            XmlString = xmlString;
            // An empty string leaves Document null; malformed XML throws from LoadXml, so the
            // object is never built.
            Document = LoadDocument(XmlString);
            ProcessingContext = processingContext;
        }

        private static XmlDocument? LoadDocument(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return null;

            // PreserveWhitespace keeps whitespace nodes, so the loaded document matches the source
            // text.
            var document = new XmlDocument() { PreserveWhitespace = true };
            document.LoadXml(xml);

            return document;
        }

        /// <summary>
        /// Обработка документа.
        /// </summary>
        public async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            // A null Document, from empty input, gives Fail without any format lookup.
            if (Document == null)
                return XmlProcessingResult.Fail;

            // For example, a SOAP root gives SoapXmlFormat, which returns ProcessingChildElements.
            // Its body elements are then walked, and if none of them has a known format the result
            // is FormatNotFound.
            return await ProcessingAsync(this, this, new List<XmlElement> { Document?.DocumentElement }, cancellationToken).ConfigureAwait(false);
        }

        private async Task<XmlProcessingResult> ProcessingAsync(XmlDocumentProcessing documentProcessing, IParentXmlFormat? parentFormat, IEnumerable<XmlElement> elements, CancellationToken cancellationToken)
        {
            foreach (var element in elements)
            {
                // Elements without a known format are skipped, so later siblings are still tried.
                var format = m_xmlFormatMgr.GetFormat(documentProcessing, parentFormat, element);
                if (format != null)
                {
                    var result = await format.ProcessingAsync(cancellationToken).ConfigureAwait(false);
                    switch (result)
                    {
                        case XmlProcessingResult.Successful:
                        case XmlProcessingResult.FormatNotFound:
                        case XmlProcessingResult.Fail:
                        case XmlProcessingResult.NotSupported:
                            return result;

                        case XmlProcessingResult.ProcessingChildElements:
                            // A final child result ends processing; only FormatNotFound lets the
                            // loop go on to later siblings.
                            var childResult = await ProcessingAsync(documentProcessing, format, format.ChildElements, cancellationToken).ConfigureAwait(false);
                            if (childResult != XmlProcessingResult.FormatNotFound)
                                return childResult;
                            break;
                    }
                }
            }

            // Reached when no element gave a final result, which includes an empty list.
            return XmlProcessingResult.FormatNotFound;
        }
    }
}
