/*
 * Handles a matched benefits-on-date 1.0.1 response element by setting
 * Smev3InfoType.PfrBenefitsOnDate through the base class and returning success, without reading
 * the element's content.
 */
using System.Xml;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class BenefitsOnDate_v1_0_1_XmlFormat(
        XmlDocumentProcessing documentProcessing,
        IParentXmlFormat parentFormat,
        XmlElement element,
        Smev3XmlFormatDeps deps)
        : Smev3XmlFormat(documentProcessing, parentFormat, element, deps)
    {
        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            // An exception or cancellation from this awaited call propagates instead of reporting
            // Successful.
            await Smev3SetInfoTypeAsync(Smev3InfoType.PfrBenefitsOnDate, cancellationToken).ConfigureAwait(false);
            
            return XmlProcessingResult.Successful;
        }
    }
}
