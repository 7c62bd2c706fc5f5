/*
 * Handles a living-place registration response. It sets the processing type, deserializes the
 * element and passes the result, together with the numeric link, to the inherited
 * ResponseDataSaveAsync of the place-registration base class, which does the saving. The companion
 * known-format class ties the element name and namespace to this handler.
 */
using Allabex.IdentityModel;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using static Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.MvdGismuExportLivingPlaceRegistration_v1_2_0;
using Allabex.SMEV.XML.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.MVD
{
    public class MvdGismuExportLivingPlaceRegistration_XmlFormat : MvdGismuExportPlaceRegistration_XmlFormat
    {
        #region Ctor

        public MvdGismuExportLivingPlaceRegistration_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps)
            : base(documentProcessing, parentFormat, element, deps)
        {
        }

        #endregion Ctor

        /// <summary>
        /// There is no test-response check, so every deserialized response is saved. int.Parse
        /// throws on a non-numeric link before any save is attempted.
        /// </summary>
        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            // Установка типа обработки (для подтверждения входящего сообщения)
            await Smev3SetInfoTypeAsync(Smev3InfoType.ИДЕНТИФ_ГУ, cancellationToken).ConfigureAwait(false);

            var response = Serializer.DeserializeFromXmlElement<LivingPlaceRegistrationResponse>(Element);
            // The link parsed from the processing context is the only key passed with the
            // response.
            await ResponseDataSaveAsync(int.Parse(DocumentProcessing.ProcessingContext.Link), response, cancellationToken).ConfigureAwait(false);

            return XmlProcessingResult.Successful;
        }
    }

    public class KxfMvdGismuExportLivingPlaceReg : KnownXmlFormat<MvdGismuExportLivingPlaceRegistration_XmlFormat>
    {
        public KxfMvdGismuExportLivingPlaceReg()
            : base()
        {
            XmlElements.Add("livingPlaceRegistrationResponse", "urn://mvd/gismu/export-living-place-registration/1.2.0");
        }
    }
}
