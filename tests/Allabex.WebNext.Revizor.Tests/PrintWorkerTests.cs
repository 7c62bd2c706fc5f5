using System.Diagnostics;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

public sealed partial class ProgramTests
{
    /// <summary>
    /// A finished print task's result (the print stand-in uploads it to the upload service 079, basic
    /// credentials) is fetched by 051's PrintWorker/OpenFile through the session's file loader of the
    /// upload service (ImagesSettings without a gRPC token) into the user's report folder; a file the
    /// service does not have is left out of the result.
    /// </summary>
    [Fact]
    public async Task PrintResultIsFetchedFromTheUploadService()
    {
        var (uploadPort, printPort) = (FreePort(), FreePort());
        var uploadDir = Path.Combine(m_dataPath, "upload");
        var configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;
        var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var arg in new[] { Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../079_Allabex/bin", configuration, "net10.0/Allabex.UploadService.AspNetCore.dll")),
            $"--urls=http://127.0.0.1:{uploadPort}", "--UploadService:StorageLocation=" + uploadDir, "--UploadService:AuthorizationRequired=true",
            "--UploadService:AuthorizationBasic=true", "--UploadService:AuthorizationUserName=admin", "--UploadService:AuthorizationPassword=admin" })
            info.ArgumentList.Add(arg);
        using var upload = Process.Start(info)!;
        upload.OutputDataReceived += (_, _) => { };
        upload.ErrorDataReceived += (_, _) => { };
        upload.BeginOutputReadLine();
        upload.BeginErrorReadLine();
        try
        {
            using var probe = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{uploadPort}") };
            for (var i = 0; i < 120 && !upload.HasExited; i++)
            {
                try { await probe.GetAsync("api/GetStorageType"); break; }
                catch (HttpRequestException) { await Task.Delay(500); }
            }
            await using var print = PrintServiceStub.PrintServiceServer.Create(["--urls", $"http://127.0.0.1:{printPort}", "--Storage", Path.Combine(m_dataPath, "print"),
                "--UploadService", $"http://admin:admin@127.0.0.1:{uploadPort}/"]);
            await print.StartAsync();
            using var printClient = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{printPort}") };
            printClient.DefaultRequestHeaders.Add("Authorization", "Bearer t");
            var created = JsonNode.Parse(await (await printClient.PostAsync("tasks", new StringContent(
                "{\"ObjectCode\":\"ACT\",\"PrintTaskInfo\":{\"Title\":\"Акт\",\"Data\":[{\"ACT\":[{\"name\":\"Акт 1\"}]}]}}", System.Text.Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync())!;
            var taskId = created["TaskId"]!.GetValue<string>();
            var resultData = JsonNode.Parse(await printClient.GetStringAsync("tasks/" + taskId))!["resultData"]!.GetValue<string>();
            var unknownData = Convert.ToBase64String(Gzip($"{{\"TaskId\":\"{Guid.NewGuid()}\",\"ResultFiles\":[\"UPLOADS\\\\print\\\\20240101\\\\none.xlsx\"]}}"));

            await WithAppDatabase("", async (client, name) =>
            {
                await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
                var opened = JsonNode.Parse(await (await client.PostAsJsonAsync("PrintWorker/OpenFile", new { viewer = 0, taskId, resultData })).Content.ReadAsStringAsync())!;
                var missing = JsonNode.Parse(await (await client.PostAsJsonAsync("PrintWorker/OpenFile", new { viewer = 0, taskId = Guid.NewGuid(), resultData = unknownData })).Content.ReadAsStringAsync())!;

                var file = opened["printResult"]!["resultFiles"]![0]!.GetValue<string>();
                var fetched = Directory.GetFiles(m_dataPath, file, SearchOption.AllDirectories).Single(f => f.Contains(taskId));
                Assert.Equal(File.ReadAllBytes(Directory.GetFiles(uploadDir, "*_Акт.xlsx", SearchOption.AllDirectories).Single()), File.ReadAllBytes(fetched));
                Assert.Equal(0, missing["status"]!.GetValue<int>());
                Assert.Empty(missing["printResult"]!["resultFiles"]!.AsArray());
            }, $"--ImagesSettings:StorageAddress=http://127.0.0.1:{uploadPort}", "--ImagesSettings:WsAuthLogin=admin", "--ImagesSettings:WsAuthPassw=admin");
        }
        finally
        {
            upload.Kill();
            upload.WaitForExit(30000);
        }
    }

    private static byte[] Gzip(string text)
    {
        using var output = new MemoryStream();
        using (var gzip = new System.IO.Compression.GZipStream(output, System.IO.Compression.CompressionLevel.Optimal))
            gzip.Write(System.Text.Encoding.UTF8.GetBytes(text));
        return output.ToArray();
    }
}
