using Allabex.Core.WebNext.Models.Cache;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.GZ.Tests;

public class CoreControllersTests
{
    [Fact]
    public async Task CoreUserSettings_OnThePlantedSession_AnswersFromItsDatabase_AndTheSessionIsTakenOverAsTheCoresOwn()
    {
        var schema = await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/user_settings.sql"));
        await using var host = await TorgiHost.StartAsync(schema + "insert into dbo.sys_obj_props (obj_code, prop_code, name) values ('doc', 'color', 'Цвет');");

        var (status, text) = await host.PostAsync("/UserSettings-GetData", new { objCode = "doc" });

        Assert.Equal(200, status);
        Assert.Contains("Цвет", text);
        var session = host.App.Services.GetRequiredService<IUserSessionStorage>().Get(host.Session.ClientId);
        Assert.Same(host.Session.ConnectionSettings, Assert.IsType<Allabex.WebNext.Core.UserSession>(session).ConnectionSettings);
    }
}
