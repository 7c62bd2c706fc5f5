/*
 * Writes a 1500-byte print file where the host looks for this session's generated reports, then
 * asks the host to attach it. It checks that the file reached the gRPC storage stub under the path
 * the database recorded. It then validates that attachment through the validation stub against
 * rule set 5. One temporary folder holds both the stub's storage and the host's cache, so deleting
 * it in finally clears both.
 */
using Allabex.Core.WebNext.Models;
using DocumentValidationStub;
using Newtonsoft.Json.Linq;
using StorageServiceStub;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The attachments storage of the program's host: the gRPC storage loader (070 over 030's client)
/// the host registers, against the folder-backed storage stand-in on 127.0.0.1.
/// </summary>
public class StorageTests
{
    [Fact]
    public async Task AttachPrintFiles_PutsTheFileIntoTheStorage_AndValidateDocumentGetsItBack()
    {
        var folder = Directory.CreateTempSubdirectory("gz-storage").FullName;
        try
        {
            // The stub accepts only the header "Bearer t", which the host builds from the Schema
            // and AccessToken settings passed below; if they differ, the attach call fails.
            var (storage, address) = await StorageServer.StartAsync(Path.Combine(folder, "server"), "Bearer t");
            await using var _ = storage;
            // Token t1 must equal DocValidationServiceSettings:Token given to the host.
            await using var validation = await Stub.StartAsync(DocumentValidationServer.Create, "--Token", "t1");
            // The seed maps print form ACT to GZ_CONTRACT with display name 'Акт', which gives the
            // stored name queried below. Rule set 5 holds rule 2 with value '1', the limit the
            // validation call reports.
            await using var host = await TorgiHost.StartAsync("""
                insert into dbo.gz_print_forms values ('ACT', 'GZ_CONTRACT', 'act', 'Акт');
                insert into dbo.gz_doc_validation_rule_sets values (5, 'Акт'); insert into dbo.gz_doc_validation_rules values (5, 2, '1');
                """,
                "--ImagesSettings:StorageAddress", address, "--ImagesSettings:Schema", "Bearer", "--ImagesSettings:AccessToken", "t",
                "--ImagesSettings:PrimaryImagesDirectoryPath", Path.Combine(folder, "cache"),
                "--DocValidationServiceSettings:Url", validation.Url, "--DocValidationServiceSettings:Token", "t1");
            // The file is removed right after the attach call, because the attach has already
            // copied it into storage.
            await File.WriteAllTextAsync(PathProvider.UserRepGenPhysical(host.Session, "act.docx"), new string('a', 1500));

            var (status, text) = await host.PostAsync("/GzDocument/AttachPrintFiles",
                new { identifier = new { linkList = new[] { 7 }, codeFile = "ACT", documentCode = "GZ_CONTRACT", fileName = "act.docx" } });
            File.Delete(PathProvider.UserRepGenPhysical(host.Session, "act.docx"));

            Assert.True(status == 200 && text == "true", text);
            // Link 1 is the first image row. Its file_path is the storage key, which the stub
            // keeps on disk as key + ".data".
            var path = await host.Database.ScalarAsync("select file_path from dbo.images_list where link = 1 and file_name = 'Акт.docx'");
            Assert.True(File.Exists(Path.Combine(folder, "server", path + ".data")));

            (status, text) = await host.PostAsync("/DocumentValidation/ValidateDocument?nLink=5&fileLink=1", new { });
            Assert.True(status == 200, text);
            Assert.Equal("Размер 2 КБ, допустимо: 1 КБ", (string)JObject.Parse(text)["data"]![0]!["description"]);
        }
        finally
        {
            // Runs even when an assert fails, after the await using disposals inside try have
            // stopped the servers.
            Directory.Delete(folder, true);
        }
    }
}
