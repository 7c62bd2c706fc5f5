using System.Net;
using System.Reflection;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Error;
using Allabex.LoginAttemptFilter.Extensions;
using Allabex.Vite.Extensions;
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using Serilog;

namespace Allabex.Core.WebNext;

/// <summary>
/// Common web application setup: configuration (appsettings, environment, command line), Serilog,
/// the services of the web core, the Autofac container, the middleware and the conventional
/// {controller}/{action} routing the controllers expect. Applications derive from it and add their
/// modules in the overrides.
/// </summary>
public class WebAppBuilder : BaseWebAppBuilder
{
    /// <summary>
    /// Environment of the running application; set when <see cref="Build"/> starts.
    /// </summary>
    protected IAppEnvironment AppEnvironment { get; private set; }

    public override WebApplication Build()
    {
        // Logs whatever fails before the configured logger replaces it.
        Log.Logger = new LoggerConfiguration().WriteTo.Console().CreateLogger();

        // The application is the assembly of the concrete builder: its controllers and those of
        // the modules it references are found there.
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = Args,
            ApplicationName = GetType().Assembly.GetName().Name
        });
        AppEnvironment = new WebAppEnvironment(builder.Environment, GetType().Assembly);
        // Folder the front-end application is served from (setting "webroot"; ASP.NET Core leaves it unset
        // when there is no "wwwroot" folder: then the program's "wwwroot", as 045's PathProvider takes it).
        BaseServiceContext.WebRootPath = builder.Environment.WebRootPath ?? System.IO.Path.Combine(AppContext.BaseDirectory, "wwwroot");
        // The application's context: its configuration, and whether the pages hear of long tasks
        // over SignalR (SystemSettings:IsSignalRConnectionType, by default) or ask for them.
        Allabex.Core.WebNext.Models.WebApplicationContext.Current = new Allabex.Core.WebNext.Models.WebApplicationContext
        {
            Configuration = builder.Configuration,
            IsSignalRConnectionType = builder.Configuration.GetValue("SystemSettings:IsSignalRConnectionType", true)
        };

        builder.Host.UseSerilog((context, services, loggerConfiguration) =>
        {
            loggerConfiguration
                .ReadFrom.Configuration(context.Configuration)
                .ReadFrom.Services(services)
                .Enrich.FromLogContext();
            // Without sinks in the "Serilog" section the log goes to the console.
            if (!context.Configuration.GetSection("Serilog:WriteTo").Exists())
                loggerConfiguration.WriteTo.Console();
        });

        builder.Host.UseServiceProviderFactory(new AutofacServiceProviderFactory());
        builder.Host.ConfigureContainer<ContainerBuilder>(ConfigureContainer);

        ConfigureServices(builder.Services, builder.Configuration);

        var app = builder.Build();
        Configure(app, app.Environment);
        return app;
    }

    /// <summary>
    /// Registers the services of the web core.
    /// </summary>
    protected virtual void ConfigureServices(IServiceCollection services, ConfigurationManager configuration)
    {
        services.AddSingleton(AppEnvironment);
        services.AddHttpContextAccessor();
        services.AddHttpClient();
        services.AddMemoryCache();

        services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme)
            .AddCookie(options =>
            {
                // The client calls the actions by XHR: an unauthenticated call is answered with a
                // status, not redirected to a login page.
                options.Events.OnRedirectToLogin = context =>
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return Task.CompletedTask;
                };
                options.Events.OnRedirectToAccessDenied = context =>
                {
                    context.Response.StatusCode = StatusCodes.Status403Forbidden;
                    return Task.CompletedTask;
                };
            });
        // API_MIXED: the API policy the application's middleware names for users signed in by any
        // of the schemes it lists.
        services.AddAuthorization(options => options.AddPolicy("API_MIXED", policy => policy.RequireAuthenticatedUser()));
        // Certificates of the outside services' servers, checked against the servers the clients trust.
        services.AddSingleton<Allabex.Services.Common.SslPolicy.IServerCertificateValidator, Allabex.Services.Common.SslPolicy.ServerCertificateValidator>();

        services.AddSignalR();
        // The actions ask for a signed-in user by API_MIXED (ApiMixedPolicyConvention): checked after the application's
        // middleware, which signs in its own users (Poib).
        services.AddControllersWithViews(options => options.Conventions.Add(new ApiMixedPolicyConvention()))
            .AddNewtonsoftJson()
            .ConfigureApplicationPartManager(manager => AddModuleParts(manager, GetType().Assembly));

        services.AddSingleton<IUserSessionStorage, MemoryUserSessionStorage>();
        services.AddSingleton<ISessionStorage, MemorySessionStorage>();
        services.AddSingleton<ICacheStorage, MemoryCacheStorage>();
        services.AddSingleton<ITextCacheStorage, MemoryTextCacheStorage>();
        services.AddScoped<IUserSessionAccessor, UserSessionAccessor>();
        // A user an outside provider authenticated (POIB) gets a session on the profile's database.
        services.AddScoped<Allabex.IdentityModel.IBaseAuthManager, UserSessionAuthManager>();
        services.AddScoped<BaseControllerDeps>();
        services.AddSingleton<WebErrorHelper>();
        services.AddScoped(typeof(AdapterControllerDeps<>));
        services.AddTransient(typeof(Allabex.Core.WebNext.Models.List.ListProvider<,,>));

        // The domain layer in the web server's process: adapters work on the database of the
        // request's session, their calls run through an AdapterProxy, models come from a ModelProvider.
        services.AddSingleton<Allabex.DbClient.DbAccessProvider>();
        // The databases the sign-ins go to: the "ConnectionProfiles" section, a name with its data source
        // ("DataSourceType=PostgreSql;Host=...;Database=..."); an empty name is the first of them, an unknown one gives null.
        services.TryAddSingleton<Func<string, Allabex.DbClient.Configuration.SqlClientSettings>>(provider => profile =>
        {
            var profiles = configuration.GetSection("ConnectionProfiles");
            var values = Allabex.Core.Data.Client.DataProvider.ExtractValues(string.IsNullOrEmpty(profile) ? profiles.GetChildren().FirstOrDefault()?.Value : profiles[profile]);
            return values == null ? null : new Allabex.DbClient.Configuration.SqlClientSettings(provider.GetRequiredService<Allabex.DbClient.DbAccessProvider>()
                .ResolveDbAccess(values.DataSourceType).BuildConnectionSettings(values.ConnectionString));
        });
        services.AddScoped<Allabex.Core.DomainObjects.Abstract.Adapters.IAdapterContext>(provider => new Allabex.Core.DomainObjects.Adapters.AdapterContext(
            provider.GetRequiredService<IUserSessionAccessor>().UserSession?.DataSource, provider.GetRequiredService<Allabex.DbClient.DbAccessProvider>()));
        services.AddTransient(typeof(Allabex.DbClient.Interfaces.IProxy<>), typeof(Allabex.Core.Data.AdapterProxy<>));
        services.AddTransient(typeof(Allabex.Core.DomainModels.Abstract.ModelProvider<>));
        services.AddTransient(typeof(Allabex.Core.DomainModels.Abstract.AdapterModelDeps<,,>));
        services.AddSingleton<Allabex.Core.DomainModels.Abstract.BaseModelDeps>();
        services.AddTransient<Allabex.Core.DomainModels.GetDictionaryModel>();
        services.AddTransient<Allabex.Core.DomainModels.Dictionary.GetDictionaryFromServiceModel>();

        // The attachment storage and the screenshot service the web client's files go to.
        services.AddScoped<Allabex.Core.WebNext.Models.Providers.ImageListProviders.IImagesListProvider, Allabex.Core.WebNext.Models.Providers.ImageListProviders.ImagesListProvider>();
        services.AddScoped<Allabex.Core.WebNext.Models.ScreenshotServiceProvider>();

        // Basic-auth protected APIs count failed logins; the web client's views link the Vite bundles.
        services.AddLoginAttemptManager(configuration);
        services.AddViteService(configuration);
    }

    /// <summary>
    /// Registers the application's Autofac modules; runs after <see cref="ConfigureServices"/>.
    /// </summary>
    protected virtual void ConfigureContainer(HostBuilderContext context, ContainerBuilder builder)
    {
        // The adapters and the controllers of the application and of its modules (the assemblies its
        // controllers come from) are served as themselves, unless a module registers them otherwise:
        // long tasks run controller actions outside a request.
        builder.RegisterAssemblyTypes(ModuleAssemblies(GetType().Assembly).ToArray())
            .Where(type => (typeof(Allabex.Core.DomainObjects.Abstract.Adapters.IAdapter).IsAssignableFrom(type)
                            || typeof(Microsoft.AspNetCore.Mvc.ControllerBase).IsAssignableFrom(type))
                           && !type.IsAbstract && !type.IsGenericTypeDefinition)
            .AsSelf()
            .PreserveExistingDefaults();
    }

    /// <summary>
    /// The application's assembly and the module assemblies it references, directly or through other
    /// modules, that are built on ASP.NET Core MVC.
    /// </summary>
    private static IEnumerable<Assembly> ModuleAssemblies(Assembly appAssembly)
    {
        var seen = new HashSet<string>();
        var pending = new Queue<Assembly>([appAssembly]);
        while (pending.TryDequeue(out var assembly))
        {
            var references = assembly.GetReferencedAssemblies();
            if (references.Any(reference => reference.Name == "Microsoft.AspNetCore.Mvc.Core") && seen.Add(assembly.GetName().Name))
                yield return assembly;

            foreach (var reference in references.Where(reference => !IsFrameworkAssembly(reference.Name) && seen.Add("ref:" + reference.Name)))
                pending.Enqueue(Assembly.Load(reference));
        }
    }

    /// <summary>
    /// Builds the request pipeline: request logging, the error answer, routing, authentication,
    /// the application's own middleware (<see cref="AddMiddlewares"/>) and the controllers.
    /// </summary>
    protected virtual void Configure(IApplicationBuilder app, IWebHostEnvironment env)
    {
        app.UseSerilogRequestLogging();
        app.UseExceptionHandler(errorApp => errorApp.Run(WriteErrorAsync));
        app.UseStaticFiles();
        app.UseRouting();
        app.UseAuthentication();
        app.UseAuthorization();

        AddMiddlewares(app);

        app.UseEndpoints(endpoints =>
        {
            endpoints.MapControllers();
            endpoints.MapHub<Allabex.Core.WebNext.Models.Core.Hub.SignalRHub>("/signalr");
            endpoints.MapControllerRoute("default", "{controller}/{action}/{id?}");
        });
    }

    /// <summary>
    /// Adds the application's middleware after authentication, before the controllers.
    /// </summary>
    protected virtual void AddMiddlewares(IApplicationBuilder app)
    {
    }

    /// <summary>
    /// Serves the controllers of the application's assembly and of the module assemblies it
    /// references, directly or through other modules: those built on ASP.NET Core MVC.
    /// </summary>
    private static void AddModuleParts(ApplicationPartManager manager, Assembly appAssembly)
    {
        var seen = new HashSet<string>(manager.ApplicationParts.Select(part => part.Name));
        var pending = new Queue<Assembly>([appAssembly]);
        while (pending.TryDequeue(out var assembly))
        {
            var references = assembly.GetReferencedAssemblies();
            if (references.Any(reference => reference.Name == "Microsoft.AspNetCore.Mvc.Core") && seen.Add(assembly.GetName().Name))
                manager.ApplicationParts.Add(new AssemblyPart(assembly));

            foreach (var reference in references.Where(reference => !IsFrameworkAssembly(reference.Name) && seen.Add("ref:" + reference.Name)))
                pending.Enqueue(Assembly.Load(reference));
        }
    }

    private static bool IsFrameworkAssembly(string name)
    {
        return name.StartsWith("System", StringComparison.Ordinal) || name.StartsWith("Microsoft.", StringComparison.Ordinal)
            || name is "mscorlib" or "netstandard";
    }

    /// <summary>
    /// Answers an unhandled error with <see cref="ErrorInformation"/>: a user error (<see cref="SoftException"/>)
    /// with 400, a refused access with 401, a bad request with its own status, anything else with 500.
    /// </summary>
    public static async Task WriteErrorAsync(HttpContext context)
    {
        var exception = context.Features.Get<IExceptionHandlerFeature>()?.Error;
        // A refusal thrown while the container builds a service (a model's constructor) comes wrapped in its activation errors.
        if (exception?.GetBaseException() is AuthorizationException refusal)
            exception = refusal;
        context.Response.StatusCode = exception switch
        {
            SoftException => (int)HttpStatusCode.BadRequest,
            AuthorizationException => (int)HttpStatusCode.Unauthorized,
            BadHttpRequestException badRequest => badRequest.StatusCode,
            _ => (int)HttpStatusCode.InternalServerError
        };
        context.Response.ContentType = "application/json; charset=utf-8";
        await context.Response.WriteAsync(JsonConvert.SerializeObject(ErrorInformation.FromException(exception)));
    }
}
