/*
 * Registers the 1.0.0 issuance-documents request and response root elements by local name and
 * namespace so that IssuanceDocuments100_XmlFormat is chosen for them.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ALLABEX.IssuanceDocuments;

public class KxfIssuanceDocuments100 : KnownXmlFormat<IssuanceDocuments100_XmlFormat>
{
    public KxfIssuanceDocuments100()
    {
        XmlElements.Add("IssuanceDocumentsRequest", "urn://x-artefacts-allabex-ru/issuance-documents/1.0.0");
        XmlElements.Add("IssuanceDocumentsResponse", "urn://x-artefacts-allabex-ru/issuance-documents/1.0.0");
    }
}
