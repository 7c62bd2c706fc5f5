/*
 * Checks the user session layer on a test host. The SQLite session storage saves, overwrites,
 * reads back and removes a session for each client id. The web core module, registered on top of
 * the host's container, reaches the same session stores through its own interfaces, so a value
 * written through one interface is read through another. The authorization attribute lets an
 * action run only when the session is authorized and, if a role is named, holds that role. Each
 * test builds and disposes its own environment and container.
 */
using Allabex.DbClient;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.ServiceModuleRegistration;
using Allabex.WebNext.Core.Sessions;
using Autofac;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// Job: the signed-in user's session is kept per client and guards the actions that need it.
/// </summary>
public class UserSessionTests
{
    [Fact]
    public async Task UserSessionIsSavedAndReadBackPerClient()
    {
        // Environment and container are disposed by using at the end of the test. The IsType check
        // fixes that the storage resolved by default is the SQLite one.
        using var env = new TestEnvironment();
        using var container = env.BuildContainer();
        var storage = container.Resolve<IUserSessionStorage>();
        Assert.IsType<SqliteUserSessionStorage>(storage);

        var session = new UserSession
        {
            ClientId = "client1",
            Name = "ivanov",
            IsAuthorized = true,
            ConnectionSettings = new ConnectionSettings { Server = "db1", DataBase = "budget" },
            Storage = storage
        };
        // Both saves use the same client id "client1", so the second save must replace the first
        // record: the read below expects the name set after the first save.
        await session.Save();
        session.Name = "petrov";
        await session.Save();
        // the host's expiration monitor kept no session it had just saved
        await ((SqliteUserSessionStorage)storage).ClearExpiredItemsAsync();

        // The session read back exposes the connection's database ("budget", given as DataBase) as
        // its own DataBase. A client id that was never saved, or one that was removed, reads as
        // null.
        var read = await storage.GetAsync("client1");
        Assert.Equal("petrov", read.Name);
        Assert.Equal("budget", read.DataBase);
        Assert.Null(storage.Get("client2"));
        await storage.RemoveAsync("client1");
        Assert.Null(await storage.GetAsync("client1"));
    }

    [Fact]
    public async Task WebCoreModulesShareTheHostSessions()
    {
        using var env = new TestEnvironment();
        // The accessor is registered per lifetime scope and finds its session through an
        // HttpContext signed in as "client1". A scope therefore reads the session that was stored
        // in the container before the scope began.
        using var container = env.BuildContainer(builder =>
        {
            builder.RegisterModule(new WebNextCoreModule());
            builder.RegisterInstance<IHttpContextAccessor>(new HttpContextAccessor { HttpContext = TestUserSessionAccessor.SignedIn("client1") });
            builder.RegisterGeneric(typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>)).As(typeof(Microsoft.Extensions.Logging.ILogger<>));
            builder.RegisterType<UserSessionAccessor>().As<IUserSessionAccessor>().InstancePerLifetimeScope();
        });
        var storage = container.Resolve<IUserSessionStorage>();
        // The session must be stored before the scope is opened and the accessor resolved, since
        // the accessor reads it from storage by the signed-in client id.
        await storage.PutOrUpdateAsync("client1", new UserSession { ClientId = "client1", Name = "ivanov", IsAuthorized = true });
        using var scope = container.BeginLifetimeScope();

        // The fully qualified names pick the Allabex.Core.WebNext interfaces, not the
        // Allabex.WebNext.Core ones imported above. The asserts show that both sets of interfaces
        // reach the same stores.
        var session = scope.Resolve<Allabex.Core.WebNext.Models.Core.IUserSessionAccessor>().UserSession;
        scope.Resolve<Allabex.Core.WebNext.Models.Cache.ISessionStorage>().Put("client1", "eod", "state");

        Assert.Equal(("ivanov", true), (session.Name, session.Authorized));
        Assert.Equal("ivanov", (await scope.Resolve<Allabex.Core.WebNext.Models.Cache.IUserSessionStorage>().GetAsync("client1")).Name);
        // The value was put through the scoped Allabex.Core.WebNext storage and is read here
        // through the container's own ISessionStorage, so both must resolve to one shared store.
        Assert.Equal("state", container.Resolve<ISessionStorage>().Get<string>("client1", "eod"));
    }

    /// <summary>
    /// Cases by row: no authorization gives 401; authorization with no role gives 200; the
    /// IsGeneralAdmin role also needs UserIsGeneralAdmin set in the connection; a role name the
    /// attribute does not know gives 401, even for a general administrator.
    /// </summary>
    [Theory]
    [InlineData(false, false, null, StatusCodes.Status401Unauthorized)]
    [InlineData(true, false, null, StatusCodes.Status200OK)]
    [InlineData(true, false, "IsGeneralAdmin", StatusCodes.Status401Unauthorized)]
    [InlineData(true, true, "IsGeneralAdmin", StatusCodes.Status200OK)]
    [InlineData(true, true, "NoSuchRole", StatusCodes.Status401Unauthorized)]
    public async Task ActionNeedsAuthorizedSessionWithItsRoles(bool authorized, bool generalAdmin, string role, int expectedStatus)
    {
        var accessor = new TestUserSessionAccessor
        {
            UserSession = new UserSession
            {
                IsAuthorized = authorized,
                ConnectionSettings = new ConnectionSettings { UserIsGeneralAdmin = generalAdmin }
            }
        };
        // The attribute looks up the session accessor in the request services, so the test
        // accessor is registered there as a singleton.
        var httpContext = new DefaultHttpContext
        {
            RequestServices = new ServiceCollection().AddSingleton<IUserSessionAccessor>(accessor).BuildServiceProvider()
        };
        var actionContext = new ActionContext(httpContext, new RouteData(), new ActionDescriptor { EndpointMetadata = new List<object>() });
        var context = new ActionExecutingContext(actionContext, new List<IFilterMetadata>(), new Dictionary<string, object>(), null);
        var attribute = role == null ? new UserSessionIsAuthorizedAttribute() : new UserSessionIsAuthorizedAttribute(role);
        var actionRan = false;

        // The next delegate only records that the action ran; a null executed context is enough
        // because nothing reads it. On refusal the delegate is not called and the status is set to
        // 401. When the request passes, the DefaultHttpContext status keeps its initial 200.
        await attribute.OnActionExecutionAsync(context, () =>
        {
            actionRan = true;
            return Task.FromResult<ActionExecutedContext>(null);
        });

        Assert.Equal(expectedStatus, httpContext.Response.StatusCode);
        Assert.Equal(expectedStatus == StatusCodes.Status200OK, actionRan);
    }
}
