using Allabex.WebNext.GZ.Models.Utils;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// 087's document and dictionary adapters on 049's host: the object parameters the callers give go to the
/// object's procedures by name.
/// </summary>
public class AdapterObjectParametersTests
{
    /// <summary>
    /// A dispense document opened in a variant (cMode "dispense_2": 049's "@dispense_variant") is read by the
    /// edit procedure in that variant.
    /// </summary>
    [Fact]
    public async Task GetData_OfADispenseVariant_ReadsTheRecordInThatVariant()
    {
        await using var host = await TorgiHost.StartAsync("""
            create function dbo.gz_dispense_edit(v_link text, v_dispense_variant text default '1') returns table (link integer, variant text)
                language sql as $$ select v_link::integer, v_dispense_variant $$;
            insert into dbo.sys_objects (obj_code, title, edit_proc) values ('GZ_DISPENSE', 'Распределение', 'dbo.gz_dispense_edit');
            insert into dbo.sys_object_tables (obj_code, orders, name, key_field) values ('GZ_DISPENSE', 1, 'dispense', 'link');
            """);

        var (status, text) = await host.PostAsync("/DocumentData/GetData", new { identifier = new { ObjectCode = "GZ_DISPENSE", Link = "7", FilterData = new { CMode = "dispense_2" } } });

        Assert.True(status == 200, text);
        Assert.Equal("2", (string)JObject.Parse(text)["data"]["dispense"][0]["variant"]);
    }

    /// <summary>
    /// A grid column's dictionary whose list takes parameters (the settings' ParamNames, the column's dictValue)
    /// is listed with them, so the column is exported as the names of that list.
    /// </summary>
    [Fact]
    public async Task GridExport_ListsADictionaryWithItsParameters()
    {
        await using var host = await TorgiHost.StartAsync("""
            create table dbo.okei (link integer, kind text, name text);
            insert into dbo.okei values (796, 'count', 'шт'), (796, 'weight', 'не то');
            create function dbo.okei_list(v_ckind text) returns table (link integer, name text) language sql as $$ select link, name from dbo.okei where kind = v_ckind $$;
            insert into dbo.sys_objects (obj_code, title, close_code, list_proc) values ('OKEI', 'ОКЕИ', 'link', 'dbo.okei_list');
            insert into dbo.sys_obj_settings (obj_code, prop_code, value) values ('GZ_CONTRACT', 'NASTR_GRID_IMPORT',
                '<Settings><S Alias="items"><Fields><Field><Name>okei_link</Name><Title>Ед. изм.</Title><Order>1</Order><Dictionary><ObjectCode>OKEI</ObjectCode>
                   <ColumnName>name</ColumnName><ParamNames>@cKind</ParamNames><DictFields>link</DictFields><DocFields>okei_link</DocFields></Dictionary></Field></Fields></S></Settings>');
            """);

        var (status, text) = await host.PostAsync("/Grid/GridExport", new
        {
            identifier = new
            {
                objectCode = "GZ_CONTRACT", alias = "items", outcome = new[] { new { okei_link = 796 } },
                columns = new object[] { new { fieldData = "okei_link", text = "Ед.", dictValue = "count" } }
            }
        });

        Assert.True(status == 200, text);
        using var document = SpreadsheetDocument.Open(Path.Combine(GzPathProvider.UserCommon(host.Session), (string)JObject.Parse(text)["filename"]), false);
        var rows = document.WorkbookPart!.WorksheetParts.First().Worksheet.Descendants<Row>().Skip(1);
        Assert.Equal([["шт"]], rows.Select(row => row.Elements<Cell>().Select(cell => cell.InnerText).ToArray()));
    }
}
