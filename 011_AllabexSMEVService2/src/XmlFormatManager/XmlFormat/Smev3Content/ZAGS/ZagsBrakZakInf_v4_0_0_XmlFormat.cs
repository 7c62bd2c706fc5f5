/*
 * Handles a BRAKZAKINFResponse element. ProcessingAsync marks the SMEV3 info type as
 * BrakZakInfResponse_v4_0_0, deserializes Element into BRAKZAKINFResponse, and passes it to the
 * shared ZagsInfResponseSaveAsync of ZagsInf_XmlFormat for storage. Any exception from these steps
 * propagates, and Successful is returned only after the save completes.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsBrakZakInf.v4_0_0;
using Allabex.SMEV.XML.Serialization;
using static Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsBrakZakInf.v4_0_0.ZagsBrakZakInf_v4_0_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IZagsInfResponse;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ZAGS;

public class ZagsBrakZakInf_v4_0_0_XmlFormat : ZagsInf_XmlFormat
{
    public ZagsBrakZakInf_v4_0_0_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
    {
    }

    public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
    {
        // This runs first, so the info type is stored even when the element cannot be
        // deserialized.
        await Smev3SetInfoTypeAsync(DomainObjects.Smev3.Smev3InfoType.BrakZakInfResponse_v4_0_0, cancellationToken).ConfigureAwait(false);

        var response = Serializer.DeserializeFromXmlElement<BRAKZAKINFResponse>(Element);

        await ZagsInfResponseSaveAsync(response, cancellationToken).ConfigureAwait(false);

        return XmlProcessingResult.Successful;
    }
}
