/*
 * Handles a ROGDINFResponse element, version 4.0.1. ProcessingAsync records the SMEV3 info type
 * RogdInfResponse_v4_0_1, deserializes Element into ROGDINFResponse, and saves it through
 * ZagsInfResponseSaveAsync in ZagsInf_XmlFormat. Failures propagate as exceptions, and Successful
 * is returned only after the save.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsRogdInf.v4_0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf;
using Allabex.SMEV.XML.Serialization;
using static Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsRogdInf.v4_0_1.ZagsRogdInf_v4_0_1;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ZAGS;

public class ZagsRogdInf_v4_0_1_XmlFormat : ZagsInf_XmlFormat
{
    public ZagsRogdInf_v4_0_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
    {
    }

    public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
    {
        // The info type is written first, so it is kept even if deserialization then throws.
        await Smev3SetInfoTypeAsync(DomainObjects.Smev3.Smev3InfoType.RogdInfResponse_v4_0_1, cancellationToken).ConfigureAwait(false);

        var response = Serializer.DeserializeFromXmlElement<ROGDINFResponse>(Element);

        await ZagsInfResponseSaveAsync(response, cancellationToken).ConfigureAwait(false);

        return XmlProcessingResult.Successful;
    }
}
