/*
 * Builds the living-place registration request from outgoing data through the base adapter's
 * generic builder and pairs the XML with the version 1.2.0 schema for validation.
 */
using Allabex.SMEV.DomainObjects;
using static Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.MvdGismuExportLivingPlaceRegistration_v1_2_0;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.MVD;

public class MvdGismuExportLivingPlaceRegistrationAdapter(Smev3AdapterDeps deps) : MvdGismuExportPlaceRegistrationAdapter(deps) {
    protected override async Task<XmlValidate?> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken) {
        var xml = GetRegistrationRequest<LivingPlaceRegistrationRequest>(outData);
        var xmlValidate = new XmlValidate(xml, global::Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.MvdGismuExportLivingPlaceRegistration_v1_2_0.XSD);
        // The work is synchronous, so Task.FromResult only wraps the result to fit the async
        // override.
        return await Task.FromResult(xmlValidate);
    }
}
