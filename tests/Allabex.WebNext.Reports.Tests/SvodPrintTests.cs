/*
 * Each test seeds three svod_operations rows for SVOD: 1 and 2 open, 3 already closed. It keeps a
 * list under "svod-list" with rows 2 and 3 checked, then posts to a PrintService endpoint naming
 * that list and the object. Closing acts only on checked rows still open. Generating builds one
 * document from all checked rows and the given head.
 */
using System.Data;
using System.Text;
using Allabex.Core.WebNext.Models.Cache;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Reports.Tests;

/// <summary>
/// The print service's operations (PrintServiceController) on the checked rows of a kept summary list.
/// </summary>
[Collection("Reports")]
public class SvodPrintTests
{
    /// <summary>
    /// The caller owns the returned host and must dispose it.
    /// </summary>
    private static async Task<ReportsHost> HostWithListAsync()
    {
        var host = await ReportsHost.StartAsync();
        await host.ExecuteAsync("insert into dbo.svod_operations values ('SVOD', 1, false), ('SVOD', 2, false), ('SVOD', 3, true)");
        var list = new DataTable("svod");
        list.Columns.Add("link", typeof(int));
        list.Columns.Add("checked", typeof(bool));
        list.Rows.Add(1, false);
        list.Rows.Add(2, true);
        list.Rows.Add(3, true);
        await host.App.Services.GetRequiredService<ISessionStorage>().PutAsync(host.Session.ClientId, "svod-list", list);
        return host;
    }

    [Fact]
    public async Task Checked_rows_have_their_open_operations_closed()
    {
        await using var host = await HostWithListAsync();

        var result = JObject.Parse(await (await host.Client.PostAsync("PrintService/ServiceCloseOperations?cache=svod-list&objCode=SVOD", null)).Content.ReadAsStringAsync());

        // Row 3 was already closed, so only checked row 2 is closed and returned. The closed count
        // becomes 2: rows 2 and 3.
        Assert.Equal(["2"], result["links"]!.Values<string>());
        Assert.Equal(2L, await host.ScalarAsync("select count(*) from dbo.svod_operations where closed"));
    }

    [Fact]
    public async Task A_document_is_generated_of_the_checked_rows_with_the_head()
    {
        await using var host = await HostWithListAsync();
        // The head alias and fields travel in the JSON body; the list and object travel in the
        // query string.
        var body = new StringContent(JsonConvert.SerializeObject(new { tHeadAlias = "ACT", tHeadFields = "org" }), Encoding.UTF8, "application/json");

        var result = JObject.Parse(await (await host.Client.PostAsync("PrintService/ServiceGenerateDocuments?cache=svod-list&objCode=SVOD", body)).Content.ReadAsStringAsync());

        var link = result["links"]!.Single().Value<string>();
        // Joins the document head with its rows into one string. "SVOD ACT org 2,3" shows both
        // checked rows were used, including row 3 whose operation was already closed.
        Assert.Equal("SVOD ACT org 2,3", await host.ScalarAsync("select d.obj_code || ' ' || d.head_alias || ' ' || d.head_fields || ' ' || string_agg(r.source_link::text, ',' order by r.source_link) from dbo.svod_documents d join dbo.svod_document_rows r on r.doc_link = d.link where d.link = @link group by d.link", new Npgsql.NpgsqlParameter("link", int.Parse(link))));
    }
}
