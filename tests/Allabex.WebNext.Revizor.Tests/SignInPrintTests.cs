using System.Net;
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

public sealed partial class ProgramTests
{
    private static readonly string PgHost = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";

    /// <summary>
    /// The host's settings of the sign-in through the identity provider at idp (client "revizor").
    /// </summary>
    private static string[] ProviderSettings(string idp, params string[] settings) => settings.Concat([$"--Authentication:OpenIdConnect:Authority={idp}",
        "--Authentication:OpenIdConnect:ClientId=revizor", "--Authentication:OpenIdConnect:ClientSecret=s1", "--Authentication:OpenIdConnect:RequireHttpsMetadata=false"]).ToArray();

    /// <summary>
    /// The browser's way through the sign-in: the host sends it to the provider's form, the user's answer
    /// goes back to the host; gives the host's answer to it and the cookies it set.
    /// </summary>
    private static async Task<(HttpResponseMessage Answer, string Cookies)> SignInThroughProviderAsync(HttpClient browser, string idp, string login)
    {
        static Dictionary<string, string> Fields(string html) => Regex.Matches(html, "name=\"(\\w+)\" value=\"([^\"]*)\"").ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        static string Cookies(HttpResponseMessage r) => string.Join("; ", r.Headers.GetValues("Set-Cookie").Select(c => c.Split(';')[0]));
        var challenge = await browser.GetAsync("OpenIdConnect/SignIn");
        var form = Fields(await browser.GetStringAsync(challenge.Headers.Location));
        (form["login"], form["password"]) = (login, "idp-secret");
        var answer = await (await browser.PostAsync(idp + "/connect/authorize", new FormUrlEncodedContent(form))).Content.ReadAsStringAsync();
        using var callback = new HttpRequestMessage(HttpMethod.Post, WebUtility.HtmlDecode(Regex.Match(answer, "action=\"([^\"]+)\"").Groups[1].Value)) { Content = new FormUrlEncodedContent(Fields(answer)) };
        callback.Headers.Add("Cookie", Cookies(challenge));
        var signedIn = await browser.SendAsync(callback);
        return (signedIn, Cookies(signedIn));
    }

    private static HttpClient Browser(HttpClient client) => new(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false }) { BaseAddress = client.BaseAddress };

    /// <summary>
    /// Printing on the host with the print task service's address (Print:Url, the print stand-in taking the
    /// identity provider stand-in's tokens): a password session has no access token and the service refuses
    /// it; a user signed in through the identity provider (Authentication:OpenIdConnect, the code flow; the
    /// session opened on the connection profile the token names, here "idp": the test's role) gets the
    /// object's templates listed.
    /// </summary>
    [Fact]
    public Task PrintTemplatesAreListedForTheIdentityProviderSignIn()
    {
        var (printPort, idp) = (FreePort(), $"http://127.0.0.1:{FreePort()}");
        return WithAppDatabase(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../051_AllabexWebNextReports/sql/print_templates.sql"))
            + "; insert into print_templates values (2, 'ACT', 'Акт (кратко)', 'act_short.xlt'), (1, 'ACT', 'Акт', 'act.xlt'), (3, 'PAY', 'Платеж', 'pay.xlt')", async (client, name) =>
        {
            var pg = $"Host={PgHost};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"};Database={name}";
            await using var provider = IdentityProviderStub.IdentityProviderServer.Create(["--urls", idp, $"--Users:{name}", "idp-secret", "--Clients:revizor", "s1", "--Claims:profile_name", "idp"]);
            await provider.StartAsync();
            await using var print = PrintServiceStub.PrintServiceServer.Create(["--urls", $"http://127.0.0.1:{printPort}", "--Storage", Path.Combine(m_dataPath, "print"), "--ConnectionStrings:Templates", pg, "--Authority", idp]);
            await print.StartAsync();
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
            var refused = await client.PostAsJsonAsync("PrintTemplate/GetPrintTemplates", new { ObjectCode = "ACT" });

            using var browser = Browser(client);
            var (_, cookies) = await SignInThroughProviderAsync(browser, idp, name);
            using var list = new HttpRequestMessage(HttpMethod.Post, "PrintTemplate/GetPrintTemplates") { Content = JsonContent.Create(new { ObjectCode = "ACT" }) };
            list.Headers.Add("Cookie", cookies);
            var listed = await (await browser.SendAsync(list)).Content.ReadAsStringAsync();

            Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);
            Assert.Contains("Нет токена доступа", await refused.Content.ReadAsStringAsync());
            Assert.Contains("[{\"link\":1,\"obj_name\":\"Акт\",\"shablon\":\"act.xlt\"},{\"link\":2,", listed);
        }, ProviderSettings(idp, $"--Print:Url=http://127.0.0.1:{printPort}/", $"--ConnectionProfiles:idp=DataSourceType=PostgreSql;Host={PgHost};Database={{db}};Username={{db}};Password=secret"));
    }

    /// <summary>
    /// A token that names no profile (the first one, "main", has no login) signs in to the database with
    /// the token as the password, which PostgreSQL refuses: the sign-in ends on the sign-in error page.
    /// </summary>
    [Fact]
    public Task SignInTheDatabaseRefusesEndsOnTheErrorPage()
    {
        var idp = $"http://127.0.0.1:{FreePort()}";
        return WithAppDatabase("", async (client, name) =>
        {
            await using var provider = IdentityProviderStub.IdentityProviderServer.Create(["--urls", idp, $"--Users:{name}", "idp-secret", "--Clients:revizor", "s1"]);
            await provider.StartAsync();
            using var browser = Browser(client);

            var (answer, _) = await SignInThroughProviderAsync(browser, idp, name);
            var page = await browser.GetStringAsync(answer.Headers.Location);

            Assert.Contains("\"error\":\"Ошибка входа. Обратитесь к администратору комплекса\"", page);
            Assert.Contains("\"retryUrl\":\"/OpenIdConnect/SignOut\"", page);
        }, ProviderSettings(idp));
    }
}
