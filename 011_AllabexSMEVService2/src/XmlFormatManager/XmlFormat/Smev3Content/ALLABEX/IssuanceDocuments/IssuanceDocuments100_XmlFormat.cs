/*
 * Handles version 1.0.0 of the issuance-documents exchange as a retired format by supplying the
 * schema, the response check and the test hooks to a generic base class. Real requests get a
 * VersionNotSupported reject and the result NotSupported. Test requests are recognised by reserved
 * NumberID values and answered from a stored reference message that carries the request's OKTMO
 * and ISC.
 */
using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.Resources.SMEV_3_REF_MSG.ALLABEX.IssuanceDocuments.v1_0_0;
using Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.IssuanceDocuments.v1_0_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.IssuanceDocuments.v1_0_0.IssuanceDocuments_v1_0_0;
using Allabex.SMEV.XML.WS;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ALLABEX.IssuanceDocuments;

public class IssuanceDocuments100_XmlFormat : IssuanceDocuments_XmlFormat<TIssuanceDocumentsRequest, TIssuanceDocumentsResponse>
{
    public IssuanceDocuments100_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, System.Xml.XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
    {
    }

    protected override string XSD => IssuanceDocuments_v1_0_0.XSD;

    protected override Smev3InfoType GetInfoType(System.Xml.XmlElement element)
    {
        // Every element of this version is classified as Test, whether it is a request or a
        // response; the element is not inspected.
        return Smev3InfoType.Test;
    }

    protected override bool IsResponse(System.Xml.XmlElement element)
    {
        // Only the local name is checked, through EqualsOIC; the namespace is left to the
        // registration in KxfIssuanceDocuments100.
        return "IssuanceDocumentsResponse".EqualsOIC(element.LocalName);
    }

    protected override async Task<XmlProcessingResult> ProcessingAsync(ConnectionSettings connectionSettings, int linkInReq, TIssuanceDocumentsRequest request, CancellationToken ct)
    {
        // The reject is saved and sent for the incoming link before NotSupported is returned, so
        // the sender gets an answer even though nothing is processed.
        await OutputResponseRejectSaveAndSendAsync(connectionSettings, linkInReq, Smev3RejectCode.VersionNotSupported, "Версия ВС urn://x-artefacts-allabex-ru/issuance-documents/1.0.0 более не поддерживается.", ct);
        return XmlProcessingResult.NotSupported;
    }

    protected override bool IsTestRequest(TIssuanceDocumentsRequest request, out string responseResourceUri)
    {
        // Because && binds tighter than ||, this matches a NumberID that is either a long equal to
        // -1 or a string equal to the given value ignoring case; any other type or value is not a
        // test request.
        if (request.NumberID is long num && num == -1 || request.NumberID is string str && str.Equals("00000000-0000-0000-0000-000000000000", StringComparison.OrdinalIgnoreCase))
        {
            responseResourceUri = IssuanceDocuments_v1_0_0_RefMsg.Response0;
            return true;
        }

        responseResourceUri = null;
        return false;
    }

    protected override void FillTestResponse(TIssuanceDocumentsResponse response, TIssuanceDocumentsRequest request)
    {
        // Only OKTMO and ISC are copied; every other field keeps the value from the stored
        // reference response.
        response.OKTMO = request.OKTMO;
        response.ISC = request.ISC;
    }
}
