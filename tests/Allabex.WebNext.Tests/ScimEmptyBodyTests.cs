using System.Net;
using System.Text;

namespace Allabex.WebNext.Tests;

public class ScimEmptyBodyTests
{
    private static readonly string[] Settings = ["--Scim:Allow=true", "--Scim:AuthType=Basic", "--Scim:AuthBasic=idm:secret"];

    /// <summary>076: a user sent with an empty body is answered with 400 (the log line of the catch threw, giving 500).</summary>
    [Theory]
    [InlineData("POST", "api/scim/users")]
    [InlineData("PUT", "api/scim/users/petrov")]
    public async Task A_user_with_an_empty_body_is_answered_with_bad_request(string method, string url)
    {
        await using var host = await TestHost.StartAsync(Settings);
        host.Client.UseBasic("idm", "secret");

        var response = await host.Client.SendAsync(new HttpRequestMessage(new HttpMethod(method), url) { Content = new StringContent("", Encoding.UTF8, "application/json") });

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
    }
}
