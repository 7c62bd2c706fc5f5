/*
 * Tests GzEgrulController's LoadEgrulByField against a register server started for each test. A
 * known INN comes back as a one-row array with ogrn and name. A code the register rejects, or an
 * empty Egrul:Url, is answered with status 400 and the error text.
 */
using EgrulServiceStub;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The legal-entity register lookup (GzEgrulController) against the register's stand-in (stubs/EgrulService).
/// </summary>
public class EgrulTests
{
    [Fact]
    public async Task LoadEgrulByField_GivesTheEntityOfTheInn()
    {
        await using var egrul = await Stub.StartAsync(EgrulServer.Create);
        await using var host = await TorgiHost.StartAsync(null, "--Egrul:Url", egrul.Url + "/egrul");

        var (status, text) = await host.PostAsync("/GzEgrul/LoadEgrulByField", new { ObjectCode = "EGRUL", SearchCode = "7701234567" });

        Assert.Equal(200, status);
        var row = Assert.Single(JArray.Parse(text));
        Assert.Equal(("1027700000012", "ООО \"Ромашка\""), ((string)row["ogrn"], (string)row["name"]));
    }

    [Theory]
    [InlineData("12", "Ошибка сервиса ЕГРЮЛ: Неверный ИНН/ОГРН: '12'")]
    [InlineData(null, "Не настроен сервис ЕГРЮЛ для справочника EGRUL")]
    public async Task LoadEgrulByField_AnswersAWrongCodeOrAMissingServiceWithTheError(string searchCode, string message)
    {
        await using var egrul = await Stub.StartAsync(EgrulServer.Create);
        // With a null searchCode the Egrul:Url setting is left empty, which is the case expected
        // to report the service as not set up for EGRUL. With "12" the server is reached and
        // rejects the code.
        await using var host = await TorgiHost.StartAsync(null, "--Egrul:Url", searchCode == null ? "" : egrul.Url + "/egrul");

        var (status, text) = await host.PostAsync("/GzEgrul/LoadEgrulByField", new { ObjectCode = "EGRUL", SearchCode = searchCode });

        Assert.Equal(400, status);
        Assert.Contains(message, text);
    }
}
