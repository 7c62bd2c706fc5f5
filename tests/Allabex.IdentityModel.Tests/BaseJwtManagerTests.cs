/*
 * Checks how BaseJwtManager.GetUserClaims turns a principal's claims into UserClaims. A source
 * type given by name becomes its number, and an unknown name or an empty user name is rejected.
 */
using System.Security.Claims;
using Allabex.IdentityModel.Jwt;
using Xunit;

namespace Allabex.IdentityModel.Tests;

public class BaseJwtManagerTests
{
    private static ClaimsPrincipal Principal(params (string Type, string Value)[] claims)
        => new(new ClaimsIdentity(claims.Select(c => new Claim(c.Type, c.Value))));

    [Fact]
    public void GetUserClaims_ReadsSourceTypeIgnoringCase()
    {
        // The lower-case name postgresql is expected to map to source type 3.
        var claims = new BaseJwtManager().GetUserClaims(Principal(("datasourcetype", "postgresql"), ("server", "srv"), ("database", "db"), ("preferred_username", "ivanov")));

        Assert.Equal(3, claims.DataSourceType);
        Assert.Equal(("srv", "db", "ivanov"), (claims.Server, claims.Database, claims.UserName));
    }

    [Theory]
    [InlineData("nosuchdb", "ivanov")]
    [InlineData("", "")]
    public void GetUserClaims_RejectsUnknownSourceOrMissingUser(string sourceType, string user)
        => Assert.Throws<NotSupportedException>(() => new BaseJwtManager().GetUserClaims(Principal(("datasourcetype", sourceType), ("preferred_username", user))));
}
