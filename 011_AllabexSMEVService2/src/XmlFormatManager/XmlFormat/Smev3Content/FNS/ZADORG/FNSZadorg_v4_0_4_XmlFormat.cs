/*
 * Treats the FNS ZADORG 4.0.4 response as a type marker only. It records FNS_Zadorg for the
 * message and returns success, without reading or saving the element's contents.
 */
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.ZADORG
{
    /// <inheritdoc/>
    public class FNSZadorg_v4_0_4_XmlFormat : Smev3XmlFormat
    {
        /// <inheritdoc/>
        public FNSZadorg_v4_0_4_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, System.Xml.XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
        {
        }

        /// <summary>
        /// Обработка сообщения.
        /// </summary>
        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            // Because of ConfigureAwait(false), the continuation need not resume on the caller's
            // context. Nothing after this line depends on that context.
            await Smev3SetInfoTypeAsync(Smev3InfoType.FNS_Zadorg, cancellationToken).ConfigureAwait(false);
            return XmlProcessingResult.Successful;
        }
    }
}
