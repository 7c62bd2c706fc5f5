/*
 * The tests build the sign-in controller over an Autofac container. The container holds one
 * in-memory connection profile, "main", and AuthProviderModule supplies the settings factory the
 * controller takes. They check the profile the admin page offers and how a pasted connection text
 * is split into the server and login fields.
 */
using System.Net;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Managers;
using Autofac;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// The administrator's sign-in page (AdminLogin): the default connection profile it signs in to (the
/// first of "ConnectionProfiles", as AuthProviderModule gives it) and the reading of a pasted connection text.
/// </summary>
public class AdminLoginTests
{
    /// <summary>
    /// The container registers the configuration, a single DbAccessProvider and AuthProviderModule.
    /// Only the resolved Func&lt;string, SqlClientSettings&gt; is passed on to the controller. The
    /// request's remote address is set to loopback.
    /// </summary>
    private static AdminLoginController Controller(TestEnvironment environment)
    {
        var builder = new ContainerBuilder();
        builder.RegisterInstance<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["ConnectionProfiles:main"] = "DataSourceType=PostgreSql;Host=db1;Database=budget"
        }).Build());
        builder.RegisterType<DbAccessProvider>().SingleInstance();
        builder.RegisterModule(new AuthProviderModule());
        var factory = builder.Build().Resolve<Func<string, SqlClientSettings>>();
        var context = new DefaultHttpContext();
        context.Connection.RemoteIpAddress = IPAddress.Loopback;
        return new AdminLoginController(NullLoggerFactory.Instance, new TestUserSessionAccessor(), null, factory)
        {
            ControllerContext = new ControllerContext { HttpContext = context }
        };
    }

    [Fact]
    public void Admin_profile_is_the_default_connection_profile()
    {
        using var environment = new TestEnvironment();

        var profile = JObject.FromObject(Controller(environment).GetAdminProfile());

        // DataSourceType is compared as an int, Host comes back as Server, and Database as
        // DataBase.
        Assert.Equal(((int)DataSourceTypes.PostgreSql, "db1", "budget"), ((int)profile["DataSourceType"], (string)profile["Server"], (string)profile["DataBase"]));
    }

    [Theory]
    [InlineData("DataSourceType=PostgreSql;Host=db2;Database=svod;Username=ivanov", true, "db2", "ivanov")]
    [InlineData("Host=db2;Database=svod", false, null, null)]
    public void Connection_text_is_read_into_the_sign_in_fields(string text, bool read, string server, string login)
    {
        using var environment = new TestEnvironment();
        // The context is created only if none exists, so one made by an earlier test is kept.
        WebApplicationContext.Current ??= new WebApplicationContext();

        var result = JObject.FromObject(Controller(environment).ParseLoginParamsString(text));

        Assert.Equal((read, server, login), ((bool)result["res"], (string)result["params"]!["server"], (string)result["params"]!["login"]));
    }
}
