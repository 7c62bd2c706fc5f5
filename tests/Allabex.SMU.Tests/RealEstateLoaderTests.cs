/*
 * Tests REDataLoader in two ways. The first runs a cadastral-number search end to end against a
 * local HttpListener serving fixed pages. The second calls the private static FillOutcomeTable by
 * reflection on a large set of parsed object pages. In the first, the server thread answers from
 * the pages dictionary and keeps the last POST body for the assertions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Allabex.Core.Data;
using Allabex.SMU.ROI.RealEstate;
using Xunit;

namespace Allabex.SMU.Tests
{
    public class RealEstateLoaderTests
    {
        [Fact]
        public void Load_SearchesByCadastralNumberAndReadsObjectPage()
        {
            // The loader drops the port of the search address, so the local site listens on port 80.
            var pages = new Dictionary<string, string>
            {
                ["/search"] = "<html><form name='ib_searchForm' action='/find'></form></html>",
                ["/find"] = "<html><table><tr id='js_oTr0'><td><a href='/obj/1'>77:01:1</a></td></tr></table></html>",
                ["/obj/1"] = "<html><table><tr><td class='brdw0111'>Земельный участок</td></tr><tr><td class='brdw1010'><table><tr><td>Статус земельного участка:</td><td>Учтенный</td></tr></table></td></tr></table></html>",
            };
            // Set by the server thread and read after listener.Stop; only the last POST body is
            // kept.
            var posted = "";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:80/");
                listener.Start();
                var server = new Thread(() =>
                {
                    try
                    {
                        while (listener.IsListening)
                        {
                            var context = listener.GetContext();
                            if (context.Request.HttpMethod == "POST")
                                posted = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
                            var body = Encoding.UTF8.GetBytes(pages[context.Request.Url.AbsolutePath]);
                            context.Response.ContentType = "text/html; charset=utf-8";
                            context.Response.OutputStream.Write(body, 0, body.Length);
                            context.Response.Close();
                        }
                    }
                    catch (HttpListenerException) { }
                    catch (System.ObjectDisposedException) { }
                }) { IsBackground = true };
                server.Start();

                var loader = new REDataLoader { SearchPageUrl = "http://127.0.0.1/search", PauseBetweenRequests = -1 };
                // The loader fetches the search form, posts the number to the form's /find action,
                // and follows the one result link, /obj/1.
                var result = loader.Load(new DataSource(), null, new RESearchSettings { SearchType = RESearchType.CadastrNum, CadastrNumbers = new List<string> { "77:01:1" } });
                listener.Stop();

                Assert.Null(result.Message);
                // The posted form carries the cadastral number with each colon URL-encoded as %3A.
                Assert.Contains("77%3A01%3A1", posted);
                var row = Assert.Single(result.Data.Tables[0].Rows.Cast<System.Data.DataRow>());
                // The heading Земельный участок gives the land type, and the status comes from the
                // cell after Статус земельного участка:.
                Assert.Equal((int)REObjectTypeCadastr.Land, row["type_obj"]);
                Assert.Equal("Учтенный", row["status"]);
            }
        }

        [Fact]
        public void FillOutcomeTable_KeepsEveryValueOfObjectsFilledAtOnce()
        {
            // Each parsed page is keyed by its path and holds a main table of name/value rows:
            // source, object type, and a cadastral number made unique by i.
            var pages = new List<KeyValuePair<string, System.Data.DataSet>>();
            for (int i = 0; i < 10000; i++)
            {
                var page = new System.Data.DataSet();
                var main = page.Tables.Add("main");
                main.Columns.Add("name", typeof(string));
                main.Columns.Add("value", typeof(string));
                main.Rows.Add("Источник", "ЕГРН");
                main.Rows.Add("Тип объекта", "Земельный участок");
                main.Rows.Add("Кадастровый номер:", "77:01:1:" + i);
                pages.Add(new KeyValuePair<string, System.Data.DataSet>("/obj/" + i, page));
            }
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            // Both methods are private static and looked up by name. If either is renamed,
            // GetMethod returns null and Invoke throws NullReferenceException.
            // CreateOutcomeDataSet supplies the table with the columns that FillOutcomeTable
            // fills.
            var table = ((System.Data.DataSet)typeof(REDataLoader).GetMethod("CreateOutcomeDataSet", flags).Invoke(null, null)).Tables[0];
            typeof(REDataLoader).GetMethod("FillOutcomeTable", flags).Invoke(null, new object[] { pages, table, null });

            // Every one of the 10000 rows must have type_info, type_obj and cad_num_type set as
            // int, so no object in a large batch is left with a missing value.
            Assert.Equal(10000, table.Rows.Cast<System.Data.DataRow>()
                .Count(r => r["type_info"] is int && r["type_obj"] is int && r["cad_num_type"] is int));
        }
    }
}
