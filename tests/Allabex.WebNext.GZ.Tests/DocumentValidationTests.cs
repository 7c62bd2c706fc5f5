using System.Data;
using System.Text;
using Allabex.WebNext.GZ.Dto.Request;
using Allabex.WebNext.GZ.Service.DocValidationService;
using DocumentValidationStub;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.GZ.Tests;

public class DocumentValidationTests
{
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

    [Fact]
    public async Task Validate_SendsFileFieldsAndRules_AndGetsEachRulesStatus()
    {
        await using var validation = await Stub.StartAsync(DocumentValidationServer.Create, "--Token", "t1");
        await using var host = await GzHost.StartAsync("--DocValidationServiceSettings:Url", validation.Url, "--DocValidationServiceSettings:Token", "t1");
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
        await using var host = await GzHost.StartAsync("--DocValidationServiceSettings:Url", validation.Url, "--DocValidationServiceSettings:Token", "t2");
        using var scope = host.App.Services.CreateScope();
        var service = scope.ServiceProvider.GetRequiredService<DocValidationService>();

        var error = await Assert.ThrowsAsync<HttpRequestException>(() => service.ValidateAsync<GZDocValidationResponceDto>(
            new MemoryStream([1]), "a.pdf", Rules(), "{}", CancellationToken.None));
        Assert.Equal(System.Net.HttpStatusCode.Unauthorized, error.StatusCode);
    }
}
