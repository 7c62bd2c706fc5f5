/*
 * Handles the FNS single INN service 4.0.1 response by recording its message type as
 * FNS_INN_Singular and then returning success. Nothing is read from the element or written
 * elsewhere.
 */
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.INN
{
    public class FNSInnSingular_v4_0_1_XmlFormat : Smev3XmlFormat
    {
        public FNSInnSingular_v4_0_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, System.Xml.XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
        {
        }

        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            // The result is returned only once this await completes. An exception here propagates,
            // and no result is reported.
            await Smev3SetInfoTypeAsync(Smev3InfoType.FNS_INN_Singular, cancellationToken).ConfigureAwait(false);
            return XmlProcessingResult.Successful;
        }
    }
}
