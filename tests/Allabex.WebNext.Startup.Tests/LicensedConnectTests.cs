using Allabex.Core;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Security;
using Allabex.DbClient;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Allabex.WebNext.Startup.Tests;

/// <summary>
/// The licensed connect of a signed-in session (Login/LicenseConnect) in an application that takes licences: the licence
/// server (stubs/Licensing, which grants none) is asked and its refusal ends the session with the server's reason.
/// </summary>
public class LicensedConnectTests
{
    private sealed class Accessor : IUserSessionAccessor
    {
        public UserSession UserSession { get; set; }

        public HttpContext HttpContext { get; set; }
        public string SourceDocument { get; set; }
    }

    [Fact]
    public async Task LicensedConnectIsRefusedWithTheLicenceServersReason()
    {
        var sql = Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/");
        using var licence = Listeners.StartLicenceServer(out var url);
        using var db = new Listeners.TestDatabase(File.ReadAllText(sql + "login.sql") + ";" + File.ReadAllText(sql + "complex.sql")
            + "; insert into dbo.sys_users (login) values (session_user); insert into dbo.sys_project_class values (7, 'Ревизор', '3.2.1', '3.2', '3.2')");
        var previousUrl = LicenceClient.ServerUrl;
        LicenceClient.ServerUrl = url;
        WebApplicationContext.Current = new WebApplicationContext { ProjectNumber = ProjectNumbers.Revizor, LicensingMode = LicensingMode.Activation | LicensingMode.Localhost };
        try
        {
            var storage = new MemoryUserSessionStorage();
            var session = new UserSession { ClientId = "c1", Name = db.Builder.Username, Storage = storage, IsAuthorized = true };
            await session.InitConnectionSetting(new ConnectionSettings
            {
                DataSourceType = DataSourceTypes.PostgreSql, Server = db.Builder.Host, DataBase = db.Name, UserName = db.Builder.Username, Password = db.Builder.Password
            });
            await session.Save();
            var models = new ModelProvider<RegistrationModel>(() => new RegistrationModel(new BaseModelDeps(), new DbAccessProvider()));
            var controller = new LoginController(NullLoggerFactory.Instance, new Accessor { UserSession = session }, models, null, null, null, null)
            {
                ControllerContext = new ControllerContext { HttpContext = new DefaultHttpContext() }
            };

            var result = (await controller.LicenseConnect(new LicenseConnectRequestDto { mask = -1 })).Value;

            Assert.Equal(-1, result.Result);
            Assert.Matches("^Лицензия на продукт 3 \\(версия [0-9.]+\\) не найдена: комплекс не активирован\\.$", result.Message);
            Assert.Null(await storage.GetAsync("c1"));
        }
        finally
        {
            LicenceClient.ServerUrl = previousUrl;
            licence.Kill();
        }
    }
}
