/*
 * Handles a SOAP envelope by taking its body elements as children, so the document walk continues
 * inside the body.
 */
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.WS.SOAP;
using System.Xml;
using System.Collections.Generic;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Soap
{
    public class SoapXmlFormat : XmlFormat
    {
        /// <summary>
        /// Keeps its default value until ProcessingAsync has run.
        /// </summary>
        public SoapVersion SoapVersion { get; private set; }

        public SoapXmlFormat(
             XmlDocumentProcessing documentProcessing,
            IParentXmlFormat? parentFormat,
            XmlElement element,
            XmlFormatDeps deps)
            : base(documentProcessing, parentFormat, element, deps)
        {
        }

        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            List<XmlElement> body = SoapHelper.GetSoapBody(Element, out SoapVersion soapVersion);
            SoapVersion = soapVersion;

            SoapLog();

            ChildElements.AddRange(body);

            // ProcessingChildElements makes XmlDocumentProcessing walk the body elements next; no
            // asynchronous work happens, so the task is already complete.
            return await Task.FromResult(XmlProcessingResult.ProcessingChildElements);
        }

        private void SoapLog()
        {
            Logger.Info($"Определен формат SOAP версии {SoapVersion}.");
        }
    }
}
