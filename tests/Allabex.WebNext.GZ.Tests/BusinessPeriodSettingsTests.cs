namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// 045's controllers brought in on this host's sessions: the settings of the user's business period (Settings).
/// </summary>
public class BusinessPeriodSettingsTests
{
    [Fact]
    public async Task BusinessPeriod_IsSavedAndReadBack_OnThePlantedSession()
    {
        var schema = await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/user_settings.sql"));
        await using var host = await TorgiHost.StartAsync(schema);

        await host.PostAsync("Settings/SaveUserSettingsPeriodData", new { Begin = "2025-01-01", End = "2025-03-31", Current = "2025-02-15", SelectedPeriod = 4 });
        var (status, text) = await host.PostAsync("Settings/UserSettingsPeriodData", new { });

        Assert.Equal(200, status);
        Assert.Contains("\"begin\":\"2025-01-01T00:00:00\",\"end\":\"2025-03-31T00:00:00\"", text);
    }
}
