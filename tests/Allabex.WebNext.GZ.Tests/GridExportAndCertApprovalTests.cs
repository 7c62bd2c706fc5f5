/*
 * Drives Grid/GridExport and GzAdministrationCertificate/ApproveCert on seeded hosts. The export
 * test defines a dictionary object with a list procedure and grid settings that tie okei_link to
 * it, then reads the data rows back from the workbook. The approval test runs a minimal web app as
 * the authorization service and captures the body posted to its ChangeUserCertificate route. It
 * then checks both the HTML answer and that captured body.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Allabex.WebNext.GZ.Models.Utils;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using Npgsql;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// Jobs of 049's controllers on the program's host: a grid column of dictionary links
/// exported by the names, and the approval of certificates passed on to the authorization service.
/// </summary>
public class GridExportAndCertApprovalTests
{
    /// <summary>
    /// A grid column keeping a dictionary's link (a number in the request's JSON, an integer in the list) is
    /// written to the workbook as the dictionary's name.
    /// </summary>
    [Fact]
    public async Task GridExport_WritesADictionaryLinkColumn_AsTheNamesOfTheDictionary()
    {
        // OKEI's list procedure returns link and name. The Dictionary block maps DictFields link
        // to DocFields okei_link and shows the name column. So the links 796 and 166 are expected
        // to appear as шт and кг.
        await using var host = await TorgiHost.StartAsync("""
            create table dbo.okei (link integer primary key, name text);
            insert into dbo.okei values (796, 'шт'), (166, 'кг');
            create function dbo.okei_list() returns table (link integer, name text) language sql as $$ select link, name from dbo.okei order by link $$;
            insert into dbo.sys_objects (obj_code, title, close_code, list_proc) values ('OKEI', 'ОКЕИ', 'link', 'dbo.okei_list');
            insert into dbo.sys_obj_settings (obj_code, prop_code, value) values ('GZ_CONTRACT', 'NASTR_GRID_IMPORT',
                '<Settings><S Alias="items"><Fields><Field><Name>name</Name><Title>Наименование</Title><Order>1</Order></Field>
                   <Field><Name>okei_link</Name><Title>Ед. изм.</Title><Order>2</Order><Dictionary><ObjectCode>OKEI</ObjectCode><ColumnName>name</ColumnName>
                   <DictFields>link</DictFields><DocFields>okei_link</DocFields></Dictionary></Field></Fields></S></Settings>');
            """);

        var (status, text) = await host.PostAsync("/Grid/GridExport", new
        {
            identifier = new
            {
                objectCode = "GZ_CONTRACT", alias = "items", outcome = new[] { new { name = "Бумага", okei_link = 796 }, new { name = "Мука", okei_link = 166 } },
                columns = new object[] { new { fieldData = "name", text = "Товар" }, new { fieldData = "okei_link", text = "Ед." } }
            }
        });

        Assert.True(status == 200, text);
        using var document = SpreadsheetDocument.Open(Path.Combine(GzPathProvider.UserCommon(host.Session), (string)JObject.Parse(text)["filename"]), false);
        // Skip(1) drops the header row, leaving only the data rows.
        var rows = document.WorkbookPart!.WorksheetParts.First().Worksheet.Descendants<Row>().Skip(1);
        Assert.Equal([["Бумага", "шт"], ["Мука", "кг"]], rows.Select(row => row.Elements<Cell>().Select(cell => cell.InnerText).ToArray()));
    }

    /// <summary>
    /// With the authorization service set (NASTR_AUTO_ADD_AUTH_SERVICE, NASTR_AUTH_SERVICE), an approved certificate is
    /// also set as its owner's at that service, and the answer tells of it.
    /// </summary>
    [Fact]
    public async Task ApproveCert_SetsTheCertificateAtTheAuthorizationService()
    {
        // The route handler sets this to the posted body. It stays null if the host never calls
        // the service.
        string request = null;
        var service = WebApplication.CreateBuilder().Build();
        // Port 0 lets the system pick a free port. The bound address is read back from Urls after
        // StartAsync.
        service.Urls.Add("http://127.0.0.1:0");
        service.MapPost("/auth/ChangeUserCertificate", async (HttpContext context) => { request = await new StreamReader(context.Request.Body).ReadToEndAsync(); return 0; });
        await service.StartAsync();
        using var rsa = RSA.Create(2048);
        // A self-signed certificate, valid from a day ago for thirty days. The service is expected
        // to receive its serial number prefixed with #.
        using var certificate = new CertificateRequest("CN=Петров П.П.", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(30));
        // Both users hold the same certificate. The answer names only petrov, so approving id 1 is
        // expected to change only petrov's certificate at the service.
        await using var host = await TorgiHost.StartAsync("""
            insert into dbo.user_certificates (user_name, cert_key) values ('ivanov', @cert), ('petrov', @cert);
            insert into dbo.sys_obj_settings (obj_code, prop_code, value) values ('NASTR_ADD_PROPS', 'NASTR_AUTO_ADD_AUTH_SERVICE', '1'), ('NASTR_ADD_PROPS', 'NASTR_AUTH_SERVICE', @url);
            """, [new NpgsqlParameter("cert", Convert.ToBase64String(certificate.RawData)), new NpgsqlParameter("url", service.Urls.First() + "/auth")]);

        // ApproveCert names this list through cacheList, so the USER_CERT list is initialized
        // first under the client id certs.
        await host.PostAsync("/GzList/Init", new { identifier = new { ObjectCode = "USER_CERT" }, clientListId = "certs" });
        var (status, text) = await host.PostAsync("/GzAdministrationCertificate/ApproveCert", new { id = 1, cacheList = "certs", login = "admin", password = "pw" });
        // The service is stopped before the assertions, after the request it should have received.
        await service.StopAsync();

        Assert.True(status == 200, text);
        Assert.Equal("<br>petrov - Смена сертификата на_сервисе авторизации выполнена успешно", (string)JObject.Parse(text)["htmlBody"]);
        var sent = JObject.Parse(request);
        Assert.Equal(("admin", "petrov", "#" + certificate.SerialNumber), ((string)sent["login"], (string)sent["userName"], (string)sent["serialNumber"]));
    }
}
