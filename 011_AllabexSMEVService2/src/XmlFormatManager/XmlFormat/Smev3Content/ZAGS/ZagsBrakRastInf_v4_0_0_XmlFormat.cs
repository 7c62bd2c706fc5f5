/*
 * Handles a BRAKRASTINFResponse element. ProcessingAsync records the SMEV3 info type
 * BrakRastInfResponse_v4_0_0, deserializes Element into BRAKRASTINFResponse, and passes the result
 * to ZagsInfResponseSaveAsync in ZagsInf_XmlFormat, which writes it to the database. Successful is
 * returned only after both awaited steps finish without throwing.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsBrakRastInf.v4_0_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf;
using Allabex.SMEV.XML.Serialization;
using static Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsBrakRastInf.v4_0_0.ZagsBrakRastInf_v4_0_0;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ZAGS;

public class ZagsBrakRastInf_v4_0_0_XmlFormat : ZagsInf_XmlFormat
{
    public ZagsBrakRastInf_v4_0_0_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
    {
    }

    public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
    {
        // The info type is set before deserializing, so it is recorded even if deserialization
        // later throws.
        await Smev3SetInfoTypeAsync(DomainObjects.Smev3.Smev3InfoType.BrakRastInfResponse_v4_0_0, cancellationToken).ConfigureAwait(false);

        var response = Serializer.DeserializeFromXmlElement<BRAKRASTINFResponse>(Element);

        await ZagsInfResponseSaveAsync(response, cancellationToken).ConfigureAwait(false);

        return XmlProcessingResult.Successful;
    }
}
