/*
 * Builds the staying-place registration request by reusing the base row mapping and wraps it for
 * validation against this message's XSD.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU;
using static Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.MvdGismuExportStayingPlaceRegistration_v1_2_0;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.MVD
{
    public class MvdGismuExportStayingPlaceRegistrationAdapter : MvdGismuExportPlaceRegistrationAdapter
    {
        public MvdGismuExportStayingPlaceRegistrationAdapter(Smev3AdapterDeps deps) :
            base(deps)
        {
        }

        protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
        {
            // XSD resolves through the static import to the staying-place registration schema,
            // matching the request type created here.
            StayingPlaceRegistrationRequest xml = GetRegistrationRequest<StayingPlaceRegistrationRequest>(outData);
            XmlValidate requestXml = new XmlValidate(xml, XSD);
            return await Task.FromResult(requestXml);
        }
    }
}
