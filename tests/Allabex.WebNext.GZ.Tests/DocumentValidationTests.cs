/*
 * Tests the document validation service and the DocumentValidation endpoints against a validation
 * server started for each test, with the host's DocValidationServiceSettings pointing at that
 * server's URL and token. Rules reach the service in one of two ways: as an in-memory DataSet
 * built by Rules, or as rows inserted into the host's database. File content comes from memory
 * streams, or from a temporary folder wired in through StorageTorgiWebAppBuilder and
 * FolderImagesListProvider. Each test checks one outcome: the per-rule statuses, the HTTP error
 * the service throws, the stored per-file statuses, or the answer for an empty rule set.
 */
using System.Data;
using System.Text;
using Allabex.WebNext.GZ.Dto.Request;
using Allabex.WebNext.GZ.Service.DocValidationService;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.WCF.UploadService.Common;
using DocumentValidationStub;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

public class DocumentValidationTests
{
    /// <summary>
    /// Builds the DataSet the service takes for its rules. The first table is left empty, and the
    /// rules go into the second table (index 1), one row of type and rule_value per tuple. With no
    /// tuples the second table has its columns but no rows.
    /// </summary>
    private static DataSet Rules(params (int Type, string Value)[] rules)
    {
        var dataSet = new DataSet();
        dataSet.Tables.Add();
        var table = dataSet.Tables.Add();
        table.Columns.Add("type");
        table.Columns.Add("rule_value");
        foreach (var rule in rules)
            table.Rows.Add(rule.Type, rule.Value);
        return dataSet;
    }

    /// <summary>
    /// Going by the expected statuses, rule type 1 lists allowed extensions and rule type 3 names a
    /// field. The fields JSON leaves number empty, so contract.pdf passes the first rule and fails
    /// the second. The overall status is then Failed, while success stays true because the call
    /// itself worked.
    /// </summary>
    [Fact]
    public async Task Validate_SendsFileFieldsAndRules_AndGetsEachRulesStatus()
    {
        // The server accepts only the token t1, and the host is given the same token, so the
        // request is authorized.
        await using var validation = await Stub.StartAsync(DocumentValidationServer.Create, "--Token", "t1");
        await using var host = await TorgiHost.StartAsync(null, "--DocValidationServiceSettings:Url", validation.Url, "--DocValidationServiceSettings:Token", "t1");
        using var scope = host.App.Services.CreateScope();
        var service = scope.ServiceProvider.GetRequiredService<DocValidationService>();

        var result = await service.ValidateAsync<GZDocValidationResponceDto>(new MemoryStream(Encoding.UTF8.GetBytes("contract")), "contract.pdf",
            Rules((1, ".pdf,.docx"), (3, "number")), "{\"number\":\"\"}", CancellationToken.None);

        Assert.True(result.success);
        Assert.Equal(RuleValidationStatus.Failed, result.status);
        Assert.Equal([RuleValidationStatus.Passed, RuleValidationStatus.Failed], result.data.Select(r => r.status));
    }

    [Fact]
    public async Task Validate_WithAWrongToken_FailsWithTheServicesStatus()
    {
        await using var validation = await Stub.StartAsync(DocumentValidationServer.Create, "--Token", "t1");
        // The host sends t2 while the server expects t1. The call is expected to throw
        // HttpRequestException carrying 401, rather than return an unsuccessful result.
        await using var host = await TorgiHost.StartAsync(null, "--DocValidationServiceSettings:Url", validation.Url, "--DocValidationServiceSettings:Token", "t2");
        using var scope = host.App.Services.CreateScope();
        var service = scope.ServiceProvider.GetRequiredService<DocValidationService>();

        var error = await Assert.ThrowsAsync<HttpRequestException>(() => service.ValidateAsync<GZDocValidationResponceDto>(
            new MemoryStream([1]), "a.pdf", Rules(), "{}", CancellationToken.None));
        Assert.Equal(System.Net.HttpStatusCode.Unauthorized, error.StatusCode);
    }

    [Fact]
    public async Task ValidateMultipleDocuments_ChecksEachFileByTheRuleSet_AndKeepsItsStatus()
    {
        // A fresh temporary folder serves as the attachments storage. The finally block deletes it
        // even when an assertion fails.
        var storage = Directory.CreateTempSubdirectory().FullName;
        try
        {
            File.WriteAllText(Path.Combine(storage, "contract.pdf"), "contract");
            File.WriteAllText(Path.Combine(storage, "act.txt"), "act");
            await using var validation = await Stub.StartAsync(DocumentValidationServer.Create, "--Token", "t1");
            // Rule set 5 holds one type 1 rule, .pdf. The images_list row maps link 11 to
            // contract.pdf, so for link 11 the file read from the folder is the one recorded for
            // the link. The request itself names old.pdf, which does not exist in the folder.
            await using var host = await TorgiHost.StartAsync<StorageTorgiWebAppBuilder>(
                "insert into dbo.gz_doc_validation_rule_sets values (5, 'Договор'); insert into dbo.gz_doc_validation_rules values (5, 1, '.pdf');" +
                "insert into dbo.images_list (link, file_path) values (11, 'contract.pdf')",
                "--DocValidationServiceSettings:Url", validation.Url, "--DocValidationServiceSettings:Token", "t1", "--Storage", storage);

            var (status, text) = await host.PostAsync("/DocumentValidation/ValidateMultipleDocuments",
                new { RuleLink = 5, FilesDesc = new[] { new { Link = 11, Path = "old.pdf" }, new { Link = 12, Path = "act.txt" } } });

            Assert.Equal(200, status);
            // The statuses are 1 and 0 in request order. The same link:status pairs must also be
            // stored in gz_doc_validation_status, aggregated and sorted by file_link.
            Assert.Equal([1, 0], JObject.Parse(text)["data"]!.Select(file => (int)file["validation"]!["status"]!));
            Assert.Equal("11:1,12:0", await host.Database.ScalarAsync("select string_agg(file_link || ':' || status, ',' order by file_link) from dbo.gz_doc_validation_status"));
        }
        finally
        {
            Directory.Delete(storage, true);
        }
    }

    [Fact]
    public async Task ValidateDocument_ByARuleSetWithoutRules_AnswersRulesNotFound()
    {
        // The service URL points at port 9, where nothing is expected to answer. This test
        // therefore relies on the rules-not-found answer coming back without any call to the
        // service.
        await using var host = await TorgiHost.StartAsync(null, "--DocValidationServiceSettings:Url", "http://127.0.0.1:9");

        // Rule set 99 has no rules in the database, which is what leads to the rules-not-found
        // answer.
        var (status, text) = await host.PostAsync("/DocumentValidation/ValidateDocument?nLink=99&filePath=a.pdf", new { });

        Assert.Equal(200, status);
        Assert.Equal(("Правила для проверки не найдены", true), ((string)JObject.Parse(text)["error"], (bool)JObject.Parse(text)["reset"]));
    }
}

/// <summary>
/// The program's builder with the attachments storage as a folder (setting Storage).
/// </summary>
public class StorageTorgiWebAppBuilder : TorgiWebAppBuilder
{
    /// <summary>
    /// The base registrations run first, so the singleton added afterwards is the last
    /// IImagesListProvider registered. That last registration is the one the container resolves
    /// when a single instance is requested.
    /// </summary>
    protected override void ConfigureServices(IServiceCollection services, ConfigurationManager configuration)
    {
        base.ConfigureServices(services, configuration);
        services.AddSingleton<IImagesListProvider>(new FolderImagesListProvider(configuration["Storage"]!));
    }
}

/// <summary>
/// The attachments storage as a folder: relative paths are files under it.
/// </summary>
public class FolderImagesListProvider(string root) : IImagesListProvider
{
    /// <summary>
    /// Joins relFilePath to the root folder and opens the file for reading; the caller owns the
    /// returned stream. The checksum, error-suppression and cancellation arguments are not used. A
    /// missing file throws from File.OpenRead itself, instead of producing a faulted task.
    /// </summary>
    public Task<Tuple<Stream, TransferFileInfo>> DownloadFileAsync(string relFilePath, bool isCalcCheckSum = false, bool supressError = false, CancellationToken cancellationToken = default)
    {
        var file = Path.Combine(root, relFilePath);
        return Task.FromResult(Tuple.Create<Stream, TransferFileInfo>(File.OpenRead(file), new TransferFileInfo { FileName = Path.GetFileName(file) }));
    }
}
