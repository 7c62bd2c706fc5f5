/*
 * Handles the FNS NDFL3 4.0.5 response only by tagging the message with the FNS_NDFL type. No
 * content is read from the element, and the method returns success as soon as tagging completes.
 */
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.NDFL3
{
    public class NDFL3_v4_0_5_XmlFormat : Smev3XmlFormat
    {
        public NDFL3_v4_0_5_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, System.Xml.XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
        {
        }

        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            await Smev3SetInfoTypeAsync(Smev3InfoType.FNS_NDFL, cancellationToken).ConfigureAwait(false);
            return XmlProcessingResult.Successful;
        }
    }
}
