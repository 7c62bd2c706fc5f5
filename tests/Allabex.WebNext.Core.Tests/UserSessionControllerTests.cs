using Allabex.Core.DomainModels;
using Allabex.DbClient;
using Allabex.WebNext.Core.Extensions;
using Allabex.WebNext.Core.Models.Login;
using Microsoft.AspNetCore.Http;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Dto.Account;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// Rule of the user session endpoint (usersession/updateUserContext): the service account of a
/// session is chosen once; a later choice is reported as not changed and leaves the first in place.
/// </summary>
public class UserSessionControllerTests
{
    [Fact]
    public async Task ServiceAccountOfSessionIsChosenOnlyOnce()
    {
        var session = new UserSession { ClientId = "client1", ConnectionSettings = new ConnectionSettings { ExecutionContextUser = "svc1" } };
        var controller = new UserSessionController(new TestUserSessionAccessor { UserSession = session }, NullLoggerFactory.Instance, null);

        var result = (await controller.UpdateUserContextAsync(new ExecutionContextDto { AccountName = "svc2" }, CancellationToken.None)).Value;

        Assert.Equal((true, false), (result.Success, result.Updated));
        Assert.Equal("svc1", session.ConnectionSettings.ExecutionContextUser);
    }

    /// <summary>
    /// Sign-in outcome: a wrong password (InvalidCredentials) gives no signed-in principal; a
    /// successful one gives the user's name, a role per user-type flag and the session's client id.
    /// </summary>
    [Theory]
    [InlineData(ConnectionResult.InvalidCredentials, 0)]
    [InlineData(ConnectionResult.Success, 2)]
    public void SignInGivesPrincipalOnlyOnSuccess(ConnectionResult result, int roles)
    {
        WebApplicationContext.Current ??= new WebApplicationContext();
        var session = new UserSession { ConnectionSettings = new ConnectionSettings { UserType = UserTypes.Customer | UserTypes.Developer } };
        var preLogin = new PreLoginInfo(new DefaultHttpContext(), session, " ivanov ", null, "secret", null, null, null) { ClientId = "client1" };

        var info = new StartSessionInfo(result, preLogin, userSession: session);

        Assert.Equal(roles == 0, info.ClaimsPrincipal == null);
        if (roles > 0)
        {
            Assert.Equal(("ivanov", "client1"), (info.ClaimsPrincipal.Identity.Name, info.ClaimsPrincipal.GetClientId()));
            Assert.Equal(roles, info.ClaimsPrincipal.FindAll(System.Security.Claims.ClaimTypes.Role).Count());
        }
    }
}
