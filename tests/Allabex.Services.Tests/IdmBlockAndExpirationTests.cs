using Allabex.AuthenticationService.Common.Enums;
using Allabex.IDM.Services;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Allabex.Services.Tests;

/// <summary>
/// The IDM's (069) account calls of a block for a time and an account's expiration set and
/// removed, through the provider the host registers, at the fake identity service.
/// </summary>
public class IdmBlockAndExpirationTests(IdmFixture f) : IClassFixture<IdmFixture>
{
    [Fact]
    public async Task TemporaryBlockAndExpirationReachTheIdentityService()
    {
        f.Id.Users.TryAdd("orlov", new Allabex.AuthenticationService.Common.Models.User("orlov"));
        var provider = f.App.Services.GetRequiredService<IAuthenticationProvider>();
        var begin = new DateTime(2030, 1, 2, 10, 0, 0, DateTimeKind.Local);

        await provider.TemporarilyBlockUserAsync("orlov", TimeSpan.FromHours(2), begin, default);
        await provider.SetAccountExpirationDateAsync("orlov", begin, default);
        await provider.SetAccountExpirationDateAsync("orlov", null, default);

        var blocks = f.Id.Blocks.Where(b => b.UserNames.Contains("orlov")).ToList();
        Assert.Equal([(BlockType.Temporary, true), (BlockType.Expiration, true), (BlockType.Expiration, false)], blocks.Select(b => (b.BlockType, b.Blocked)));
        Assert.Equal((begin.ToUniversalTime(), begin.ToUniversalTime().AddHours(2)), (blocks[0].BlockBegin!.Value.ToUniversalTime(), blocks[0].BlockEnd!.Value.ToUniversalTime()));
        Assert.Equal(begin.ToUniversalTime(), blocks[1].BlockBegin!.Value.ToUniversalTime());
    }
}
