/*
 * Handles the FNS group INN service 4.0.1 response by recording its message type as FNS_INN_Group
 * and reporting success. The response body is neither deserialized nor saved here.
 */
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.INN
{
    public class FNSInnGroup_v4_0_1_XmlFormat : Smev3XmlFormat
    {
        public FNSInnGroup_v4_0_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, System.Xml.XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
        {
        }

        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            // Success is returned only after the type has been recorded. An exception from that
            // call propagates to the caller.
            await Smev3SetInfoTypeAsync(Smev3InfoType.FNS_INN_Group, cancellationToken).ConfigureAwait(false);
            return XmlProcessingResult.Successful;
        }
    }
}
