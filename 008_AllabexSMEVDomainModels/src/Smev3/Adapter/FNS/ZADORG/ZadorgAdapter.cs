/*
 * Builds the FNS organization-debt request from the inn column of the first row, with a new GUID
 * as the request ID, and pairs it with the 4.0.4 schema for validation.
 */
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.XML.Data.XML.Smev3.FNS.ZADORG.v4_0_4;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.ZADORG
{
    /// <summary>
    /// Адаптер запроса сведений о наличии (отсутствии) задолженности организации (ФНС, 4.0.4):
    /// организация по ИНН (столбец inn).
    /// </summary>
    public class ZadorgAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
    {
        protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
        {
            Xml xml = MakeRequestXml(outData);
            XmlValidate xmlValidate = new(xml, FNSZadorg_v4_0_4.XSD);
            return await Task.FromResult(xmlValidate);
        }

        private static Xml MakeRequestXml(Smev3OutData outData)
        {
            DataRow row = outData.FirstRow;

            // inn is the only column read here, and there is no fallback to another identifier.
            var request = new FNSZadorg_v4_0_4.ZadorgRequest
            {
                ИдЗапрос = Guid.NewGuid().ToString(),
                ИННЮЛ = row["inn"].To<string>()
            };
            return request;
        }
    }
}
