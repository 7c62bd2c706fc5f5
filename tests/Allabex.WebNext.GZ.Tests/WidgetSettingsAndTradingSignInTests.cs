using Newtonsoft.Json.Linq;
using TradingPlatformStub;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// Jobs of the program's host: the desktop widgets' settings and the trading platform's
/// sign-in on the schema 049 ships.
/// </summary>
public class WidgetSettingsAndTradingSignInTests
{
    [Fact]
    public async Task WidgetSettings_AreReadThroughTheDesktopAdapter()
    {
        await using var host = await TorgiHost.StartAsync(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/widgets.sql")) + """
            insert into dbo.wi_widgets values (7, 'Закупки 7'); insert into dbo.wi_variants values (7, 1);
            """);

        var (status, text) = await host.PostAsync("/GzWidget/LoadSettings", new { widgetSquery = new { Link = "7" } });

        Assert.True(status == 200, text);
        Assert.Contains("Закупки 7", text);
    }

    /// <summary>
    /// RtsAuth sends the user to the platform's sign-in, the platform back with a code, which the host trades
    /// for the tokens; RtsToken hands them out once and drops the sign-in.
    /// </summary>
    [Fact]
    public async Task TradingPlatformSignIn_KeepsThePlatformsToken_UntilRtsTokenHandsItOut()
    {
        await using var platform = await Stub.StartAsync(TradingPlatformServer.Create, "--ClientId", "gz", "--ClientSecret", "s1", "--Users:ivanov", "secret");
        await using var host = await TorgiHost.StartAsync("insert into dbo.gz_rts_auth_settings values (@url, 'gz', 's1', '', null)", [new Npgsql.NpgsqlParameter("url", platform.Url)]);
        var ci = host.Session.ClientId;

        var signInPage = (await host.Client.GetAsync("/Gz/RtsAuth?ci=" + ci)).RequestMessage!.RequestUri!;
        using var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var back = (await browser.PostAsync(signInPage, new FormUrlEncodedContent(new Dictionary<string, string> { ["userName"] = "ivanov", ["password"] = "secret" }))).Headers.Location!;
        var done = (await host.Client.GetAsync(back)).RequestMessage!.RequestUri!.Query;
        var rid = System.Web.HttpUtility.ParseQueryString(done)["rid"];
        var (_, token) = await host.PostAsync($"/Gz/RtsToken?rid={rid}&ci={ci}", new { });
        var (_, again) = await host.PostAsync($"/Gz/RtsToken?rid={rid}&ci={ci}", new { });

        Assert.Contains("st=1", done);
        Assert.Matches("^[0-9a-f]{32}$", (string)JObject.Parse(token)["accesstoken"]);
        Assert.Contains("Не найдена информация по указанному RID", again);
    }
}
