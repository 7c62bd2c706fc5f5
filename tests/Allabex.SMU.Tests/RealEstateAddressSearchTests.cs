/*
 * Serves fixed pages from a local HttpListener on a background thread and runs REDataLoader's
 * address search against it. The loader fetches the search form, asks for the district's
 * settlement-type list, posts the search and opens each object page found. The server thread
 * records the last POST body and the parentId of the list request, so the assertions can check
 * what the loader sent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Allabex.Core.Data;
using Allabex.SMU.ROI.RealEstate;
using Xunit;

namespace Allabex.SMU.Tests
{
    // 018's address search: the settlement type is asked of the site by the district, and only the chosen object types stay.
    public class RealEstateAddressSearchTests
    {
        [Fact]
        public void Load_ByAddressAsksTheSettlementTypesAndKeepsTheChosenObjectTypes()
        {
            // Every path the loader requests must be a key here, because an unknown path throws
            // KeyNotFoundException and the server's catch clauses do not handle it. The
            // settlement-type list answers in id;name lines.
            var pages = new Dictionary<string, string>
            {
                ["/search"] = "<html><form name='ib_searchForm' action='/find'></form></html>",
                ["/wps/PA_FCCLPGUOReqService/ru.fccland.pgu.online.request"] = "7;Село\n8;Город\n",
                ["/find"] = "<html><table><tr id='js_oTr0'><td><a href='/obj/1'>1</a></td></tr><tr id='js_oTr1'><td><a href='/obj/2'>2</a></td></tr></table></html>",
                ["/obj/1"] = "<html><table><tr><td class='brdw0111'>Земельный участок</td></tr><tr><td class='brdw1010'><table><tr><td>Статус земельного участка:</td><td>Учтенный</td></tr></table></td></tr></table></html>",
                ["/obj/2"] = "<html><table><tr><td class='brdw0111'>Объект капитального строительства</td></tr><tr><td class='brdw1010'><table><tr><td>(ОКС) Тип:</td><td>Здание</td></tr></table></td></tr></table></html>",
            };
            // Both are written by the server thread and read after listener.Stop. Each POST
            // overwrites posted, so it holds the last form sent.
            var posted = "";
            var asked = "";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:80/");
                listener.Start();
                var server = new Thread(() =>
                {
                    try
                    {
                        // GetContext blocks until a request arrives. Stop makes it throw
                        // HttpListenerException or ObjectDisposedException, and the catches end
                        // the loop quietly.
                        while (listener.IsListening)
                        {
                            var context = listener.GetContext();
                            if (context.Request.HttpMethod == "POST")
                                posted = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
                            if (context.Request.Url.AbsolutePath.StartsWith("/wps"))
                                asked = context.Request.QueryString["parentId"];
                            var body = Encoding.UTF8.GetBytes(pages[context.Request.Url.AbsolutePath]);
                            context.Response.ContentType = "text/html; charset=utf-8";
                            context.Response.OutputStream.Write(body, 0, body.Length);
                            context.Response.Close();
                        }
                    }
                    catch (HttpListenerException) { }
                    catch (ObjectDisposedException) { }
                }) { IsBackground = true };
                server.Start();

                var loader = new REDataLoader { SearchPageUrl = "http://127.0.0.1/search", PauseBetweenRequests = -1 };
                var result = loader.Load(new DataSource(), null, new RESearchSettings
                {
                    SearchType = RESearchType.Address, ObjectType = REObjectType.Buildings,
                    RayonOkato = "45263", NPunktType = "с", NPunktOkato = "45263501", StreetType = "ул", Street = "Ленина"
                });
                listener.Stop();

                Assert.Null(result.Message);
                // The parentId sent is the district code 45263 with a leading 1.
                Assert.Equal("145263", asked);
                // Of the list's ids 7 and 8, the loader is expected to post 7 for settlement type
                // с; street type ул is posted as str1.
                Assert.Contains("settlement_type=7", posted);
                Assert.Contains("street_type=str1", posted);
                // Both objects are found, but only the building stays because ObjectType is
                // Buildings. Its OKS type is read from the cell after (ОКС) Тип:.
                var row = Assert.Single(result.Data.Tables[0].Rows.Cast<DataRow>());
                Assert.Equal("Здание", row["oks_type_name"]);
            }
        }
    }
}
