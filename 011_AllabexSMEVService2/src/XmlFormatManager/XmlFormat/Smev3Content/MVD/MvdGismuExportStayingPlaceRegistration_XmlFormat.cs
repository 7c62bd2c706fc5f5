/*
 * Saves a staying-place registration export. ProcessingAsync records the MVD_USER_PCG_WORKER info
 * type and deserializes the element as StayingPlaceRegistrationResponse. It then hands the
 * response, together with the processing link parsed as an integer, to the shared save in the
 * parent format.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils.Exceptions;
using static Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.MvdGismuExportStayingPlaceRegistration_v1_2_0;
using Allabex.SMEV.XML.Serialization;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.MVD;

/// <summary>
/// Экспорт о регистрации по месту пребывания
/// </summary>
public class MvdGismuExportStayingPlaceRegistration_XmlFormat : MvdGismuExportPlaceRegistration_XmlFormat
{
    public MvdGismuExportStayingPlaceRegistration_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
    {
    }

    public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
    {
        await Smev3SetInfoTypeAsync(Smev3InfoType.MVD_USER_PCG_WORKER, cancellationToken).ConfigureAwait(false);

        var response = Serializer.DeserializeFromXmlElement<StayingPlaceRegistrationResponse>(Element);

        // StayingPlaceRegistrationResponse is passed where an IPlaceRegistrationResponse is
        // expected; if Link is not an integer, int.Parse throws and nothing is saved.
        await ResponseDataSaveAsync(int.Parse(DocumentProcessing.ProcessingContext.Link), response, cancellationToken).ConfigureAwait(false);

        return XmlProcessingResult.Successful;
    }
}
