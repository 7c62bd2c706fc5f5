/*
 * Tests the Basic authorization filter together with the login attempt manager it consults.
 * Services builds a provider from in-memory configuration, holding the attempt count and lock
 * period, plus the settings object. Authorize creates the filter as a TypeFilter attribute does
 * and reports the status code it set. The attempt manager comes from the same provider, so failed
 * logins add up across Authorize calls on one provider.
 */
using System.Text;
using Allabex.Authorization.Basic;
using Allabex.Authorization.Configuration;
using Allabex.LoginAttemptFilter.Extensions;
using Allabex.LoginAttemptFilter.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Allabex.Vite.Tests;

public class BasicAuthFilterTests
{
    public class ApiSettings : AuthFilterSettings
    {
    }

    /// <summary>
    /// Each call returns a new provider, so attempt counts never carry over between tests.
    /// </summary>
    private static IServiceProvider Services(ApiSettings settings, string attempts = "2", string lockPeriod = "00:01:00")
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["LoginAttempts:LoginAttempts"] = attempts,
            ["LoginAttempts:LockPeriod"] = lockPeriod,
        }).Build();
        return new ServiceCollection().AddLoginAttemptManager(configuration).AddSingleton(settings).BuildServiceProvider();
    }

    /// <summary>
    /// Credentials are sent as UTF-8 user:password text in Base64, as Basic authentication
    /// requires.
    /// </summary>
    private static string Basic(string pair) => "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(pair));

    // Runs the filter as [TypeFilter(typeof(BasicAuthFilter<ApiSettings>))] creates it; null means admitted.
    private static async Task<int?> Authorize(IServiceProvider services, string header)
    {
        var filter = (IAsyncAuthorizationFilter)new TypeFilterAttribute(typeof(BasicAuthFilter<ApiSettings>)).CreateInstance(services);
        var http = new DefaultHttpContext { RequestServices = services };
        if (header != null)
        {
            http.Request.Headers.Authorization = header;
        }
        var context = new AuthorizationFilterContext(new ActionContext(http, new RouteData(), new ActionDescriptor()), []);
        await filter.OnAuthorizationAsync(context);
        // Any result that is not a StatusCodeResult, including no result at all, reads as null,
        // meaning admitted.
        return (context.Result as StatusCodeResult)?.StatusCode;
    }

    [Fact]
    public async Task Filter_AdmitsConfiguredUserAndBlocksAfterFailedAttempts()
    {
        // The password itself contains a colon, so only the first colon separates user from
        // password.
        var services = Services(new ApiSettings { Allow = true, AuthBasic = "admin:se:cret" });

        // The user name matches ignoring case, while the password must match exactly, as the
        // "admin:Secret" case below shows.
        Assert.Null(await Authorize(services, Basic("ADMIN:se:cret")));
        Assert.Equal(401, await Authorize(services, Basic("admin:wrong")));
        Assert.Equal(401, await Authorize(services, Basic("admin:wrong")));
        // Two failures used up the attempts: the right password is refused too.
        Assert.Equal(401, await Authorize(services, Basic("admin:se:cret")));
        // Asking with "Admin" finds the lock left by the "admin" requests.
        var info = await services.GetRequiredService<ILoginAttemptManager>().GetLockInfoAsync(null, "Admin");
        Assert.StartsWith("вход заблокирован. До разблокировки осталось: 00:0", info.Message);
    }

    /// <summary>
    /// Allow false gives 403, and a non-Basic AuthType admits the request. A missing header,
    /// invalid Base64, text without a colon, another scheme or a wrong password each give 401.
    /// </summary>
    [Theory]
    [InlineData(false, AuthType.Basic, "admin:secret", 403)]
    [InlineData(true, AuthType.Ntlm, null, null)]
    [InlineData(true, AuthType.Basic, null, 401)]
    [InlineData(true, AuthType.Basic, "Basic !!", 401)]
    [InlineData(true, AuthType.Basic, "admin", 401)]
    [InlineData(true, AuthType.Basic, "Bearer YWRtaW46c2VjcmV0", 401)]
    [InlineData(true, AuthType.Basic, "admin:Secret", 401)]
    public async Task Filter_AnswersByAllowAuthTypeAndHeader(bool allow, AuthType authType, string credentials, int? status)
    {
        var services = Services(new ApiSettings { Allow = allow, AuthType = authType, AuthBasic = "admin:secret" });
        // Values that contain a space are already whole headers and are sent unchanged; the others
        // are encoded as Basic.
        var header = credentials == null || credentials.Contains(' ') ? credentials : Basic(credentials);

        Assert.Equal(status, await Authorize(services, header));
    }

    /// <summary>
    /// With "0" attempts the limit is off: failures never lock and the messages are empty.
    /// </summary>
    [Theory]
    [InlineData("2", false)]
    [InlineData("0", true)]
    public async Task LoginAttemptManager_SuccessClearsFailuresAndLockEnds(string attempts, bool disabled)
    {
        var manager = Services(new ApiSettings(), attempts, "00:00:03").GetRequiredService<ILoginAttemptManager>();

        // With a limit of 2, the first failure leaves one attempt.
        Assert.Equal(disabled ? "" : "Осталось попыток: 1", (await manager.FailureAsync(null, "user")).Message);
        // The success clears the earlier failure, so the next failure alone does not lock.
        await manager.SuccessAsync(null, "user");
        await manager.FailureAsync(null, "user");
        Assert.Equal(TimeSpan.Zero, await manager.CheckLoginAttemptsAsync("user", null));
        // "USER" counts toward "user", and this second failure reaches the limit of two.
        await manager.FailureAsync(null, "USER");
        Assert.Equal(disabled, await manager.CheckLoginAttemptsAsync("user", null) == TimeSpan.Zero);

        // Waits past the three-second lock period; after that the lock has ended without any
        // success.
        await Task.Delay(3100);
        Assert.Equal(TimeSpan.Zero, await manager.CheckLoginAttemptsAsync("user", null));
    }
}
