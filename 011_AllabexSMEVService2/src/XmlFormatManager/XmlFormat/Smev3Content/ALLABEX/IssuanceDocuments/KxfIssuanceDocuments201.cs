/*
 * Registers the issuance-documents 2.0.1 request and response root elements, each by local name
 * and namespace, so that messages with either root go to IssuanceDocuments201_XmlFormat.
 */
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.EPGU;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ALLABEX.IssuanceDocuments
{
    /// <inheritdoc/>
    public class KxfIssuanceDocuments201 : KnownXmlFormat<IssuanceDocuments201_XmlFormat>
    {
        /// <inheritdoc/>
        public KxfIssuanceDocuments201()
        {
            XmlElements.Add("FormDataRequest", "urn://x-artefacts-allabex-ru/issuance-documents/2.0.1");
            XmlElements.Add("FormDataResponse", "urn://x-artefacts-allabex-ru/issuance-documents/2.0.1");
        }
    }
}
