using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

/// <summary>
/// The archive voucher's (048) cards straight from the report files (not in a pack):
/// a card per report file of the cache; a missing file is told as the controller's error outcome.
/// </summary>
public class VoucherReportFilesTests
{
    [Fact]
    public async Task Report_files_make_a_card_each_and_a_missing_one_gives_the_error_outcome()
    {
        var cache = Directory.CreateTempSubdirectory("reports").FullName;
        try
        {
            File.WriteAllText(Path.Combine(cache, "Баланс.xlsx"), "x");
            await using var host = await TestHost.StartAsync(null);
            var cacheJson = Newtonsoft.Json.JsonConvert.ToString(cache);

            var cards = JObject.Parse(await host.PostAsync("Voucher/PrepareFilesAndCardsFromReports", $$"""{"cache":{{cacheJson}},"links":["Баланс.xlsx"]}"""));
            var missing = JObject.Parse(await host.PostAsync("Voucher/PrepareFilesAndCardsFromReports", $$"""{"cache":{{cacheJson}},"links":["Нет.xlsx"]}"""));

            Assert.Equal(("REPORT", "Баланс", Path.Combine(cache, "Баланс.xlsx")), ((string)cards["cardType"], (string)cards["ecards"]![0]!["name"], (string)cards["ecards"]![0]!["files"]![0]));
            Assert.Equal((true, "Ошибка при подготовке карточек из отчетов"), ((bool)missing["isError"], (string)missing["message"]));
        }
        finally
        {
            Directory.Delete(cache, true);
        }
    }
}
