using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Adapters.Edit.Smev;
using Allabex.SMU.DomainObjects.Data.Smev.v3;
using Allabex.SMU.DomainObjects.Utils;
using Allabex.SMU.ROI.RealEstate;
using Xunit;

namespace Allabex.SMU.Tests
{
    public class OksFilterAndSmevMessageSettingsTests
    {
        // 018: lands and buildings chosen together keep a land and a building that shows no OKS type
        // (the filter's '' stands for "no OKS type"; an empty cell did not match it, and both were dropped).
        [Fact]
        public void Load_LandsAndBuildingsKeepObjectsWithoutAnOksType()
        {
            var pages = new Dictionary<string, string>
            {
                ["/search"] = "<html><form name='ib_searchForm' action='/find'></form></html>",
                ["/find"] = "<html><table><tr id='js_oTr0'><td><a href='/obj/1'>1</a></td></tr><tr id='js_oTr1'><td><a href='/obj/2'>2</a></td></tr></table></html>",
                ["/obj/1"] = "<html><table><tr><td class='brdw0111'>Земельный участок</td></tr></table></html>",
                ["/obj/2"] = "<html><table><tr><td class='brdw0111'>Здание</td></tr></table></html>",
            };
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:80/");
                listener.Start();
                new Thread(() =>
                {
                    try
                    {
                        while (listener.IsListening)
                        {
                            var context = listener.GetContext();
                            var body = Encoding.UTF8.GetBytes(pages[context.Request.Url.AbsolutePath]);
                            context.Response.ContentType = "text/html; charset=utf-8";
                            context.Response.OutputStream.Write(body, 0, body.Length);
                            context.Response.Close();
                        }
                    }
                    catch (HttpListenerException) { }
                    catch (System.ObjectDisposedException) { }
                }) { IsBackground = true }.Start();

                var result = new REDataLoader { SearchPageUrl = "http://127.0.0.1/search", PauseBetweenRequests = -1 }.Load(new DataSource(), null,
                    new RESearchSettings { SearchType = RESearchType.CadastrNum, CadastrNumbers = new List<string> { "77:01:1" }, ObjectType = REObjectType.Lands | REObjectType.Buildings });
                listener.Stop();

                Assert.Equal(new[] { (int)REObjectTypeCadastr.Land, (int)REObjectTypeCadastr.Building },
                    result.Data.Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => (int)r["type_obj"]).OrderBy(t => t));
            }
        }

        // 017: an adapter in the production environment that takes test messages (dbo.Smev3Mode 2) reads the
        // production settings (it threw NotSupportedException, so its requests could not be sent).
        [Fact]
        public void Smev3Nastr_ProductionWithTestMessagesReadsTheProductionSettings()
        {
            using (var db = new SmuDb())
            {
                db.Run(db.Settings.DataBase, "select dbo.set_val('NASTR_SMEV', 'NASTR_SMEV3_PROD_SRV_ADR', 'http://127.0.0.1:1/smev')");
                var nastr = AdapterAdapter.Instanse.GetSmev3Nastr(new CommandArguments(db.Settings) { Arguments = new object[] { Smev3Mode.ProdEnvTestMsg } });
                Assert.Equal("http://127.0.0.1:1/smev", nastr.ServiceAdr);
            }
        }

        // 017: an SMEV 2 message of the kind GFNC says GFNC in its header (it was written as GSRV), and the
        // file given carries in its AppDocument (the document was built and dropped).
        [Fact]
        public void Smev2Message_SaysItsKindAndCarriesTheFile()
        {
            var message = SmevRequestHelper.PrepareSmev2Message("<q xmlns='urn:q'/>", "doc", new byte[] { 1, 2, 3 }, SmevVersions.VER_2_5_6, null, new NameValueCollection
            {
                { "Request.Name", "Req" }, { "Request.NameSpace", "urn:r" }, { "Smev.TypeCode", "GFNC" }, { "Smev.ExchangeType", "2" },
                { "Smev.SenderCode", "S" }, { "Smev.RecipientCode", "R" }, { "Smev.ServiceName", "X" }
            });
            var xml = message.GetXml();
            Assert.Equal("GFNC", xml.GetElementsByTagName("TypeCode", "*")[0].InnerText);
            Assert.Equal("AQID", xml.GetElementsByTagName("BinaryData", "*")[0].InnerText);
        }
    }
}
