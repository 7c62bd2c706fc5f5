/*
 * Registers the web application's services and options into the service collection, reading
 * settings from the configuration manager or from the static CustomSettings. ConfigureServices
 * runs a fixed sequence of steps, most of them virtual so a subclass can replace one step without
 * rewriting the sequence. The constructor stores the configuration and service collection, and
 * every step shares them. Many options are set through Configure lambdas that capture
 * m_configuration, so those values are read when the options are first resolved, not when
 * ConfigureServices runs.
 */
using Allabex.Core.Configuration;
using Allabex.Core.Extensions;
using Allabex.Core.Utils;
using Allabex.DbClient;
using Allabex.ErrorManager.Client;
using Allabex.Licensing.Client;
using Allabex.MailService.Client;
using Allabex.Middlewares;
using Allabex.NewsService.Client;
using Allabex.SafeListFilter;
using Allabex.SafeListFilter.Configuration;
using Allabex.SafeListFilter.Interfaces;
using Allabex.Sanitizing;
using Allabex.Services.Common.SslPolicy;
using Allabex.SysTableCleaner;
using Allabex.Telemetry;
using Allabex.Webservice.Lib;
using Allabex.Webservice.Lib.Configuration;
using Allabex.Webservice.Lib.Extensions;
using Allabex.WebNext.Core.Configuration;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Extensions;
using Allabex.WebNext.Core.Models.Cache;
using Allabex.WebNext.Core.Models.Mail;
using Allabex.WebNext.Core.Models.WebConfig;
using Allabex.WebNext.Core.ModelBinders.Sanitizing;
using Allabex.WebNext.Core.Services.Authentication;
using Allabex.WorkScheduler.Scheduler;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Localization.Routing;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Razor.RuntimeCompilation;
using Microsoft.AspNetCore.ResponseCompression;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Options;
using Newtonsoft.Json.Serialization;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;

namespace Allabex.WebNext.Core.WebStartup;

public class ServiceProviderInitializerCore
{
    /// <summary>
    /// Evaluated on every access; the executing assembly is used when the host has no managed entry
    /// assembly.
    /// </summary>
    private Assembly EntryAssembly => Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
    private string FileVersion => VersionUtils.GetAssemblyFileVersion(EntryAssembly);

    private readonly ConfigurationManager m_configuration;
    private readonly IServiceCollection m_services;

    public ServiceProviderInitializerCore(ConfigurationManager configuration, IServiceCollection services)
    {
        m_configuration = configuration;
        m_services = services;
    }


    /// <summary>
    /// Entry point; the service collection must not yet be built, because each step only adds
    /// registrations or option configurators.
    /// </summary>
    public virtual void ConfigureServices()
    {
        AddAuthenticationAndAuthorization();

        AddSanitizer();


        AddUserSession();

        HttpServiceConfigure();

        AddLicensing();

        AddIpFilter();

        AddSysCleaner();

        AddNewsService();

        AddMailService();

        AddNoSqlCache();

        AddTelemetry();

        AddHelpAndSupportInfo();

        ConfigureAppStyleOptions();
        ConfigurePathBaseOptions();
        ConfigureNextBundlerOptions();

        m_services.AddMemoryCache()
                    .AddHtmlTemplateService()
                    .AddNextBundlerManifestService()
                    .AddAppStyleService();


        MvcConfigure();


        // The lambda runs once, when RequestLocalizationOptions are first resolved, and the result
        // is cached by the options system.
        m_services.Configure<RequestLocalizationOptions>(opts =>
         {
             var supportedCultures = new List<CultureInfo>
             {
                new CultureInfo("ru-RU"),
                new CultureInfo("ru"),
                new CultureInfo("en-GB"),
                new CultureInfo("en-US"),
                new CultureInfo("en"),

                new CultureInfo("es-CU"),
                new CultureInfo("es"),
           };

             // Used when no provider yields a culture in the supported list.
             opts.DefaultRequestCulture = new RequestCulture("en-US", "en-US");

             opts.SupportedCultures = supportedCultures;
             opts.SupportedUICultures = supportedCultures;

             // Clearing drops the default providers, so only the four below run, in this order;
             // the first that returns a culture wins, e.g. ?culture=es with an en-GB cookie gives
             // es.
             opts.RequestCultureProviders.Clear();
             opts.RequestCultureProviders.Insert(0, new QueryStringRequestCultureProvider());
             opts.RequestCultureProviders.Insert(1, new CookieRequestCultureProvider());
             opts.RequestCultureProviders.Insert(2, new AcceptLanguageHeaderRequestCultureProvider());
             opts.RequestCultureProviders.Insert(3, new RouteDataRequestCultureProvider());
         });
        // The options are built after the services are sealed, so they are registered as the value of their IOptions.
        m_services.AddSingleton(sp => sp.GetRequiredService<IOptions<RequestLocalizationOptions>>().Value);

        AddSignalR();

        m_services.AddHttpClient();
        m_services.AddSingleton<SingletonSqlTrace>();

        m_services.AddSingleton<WebApplicationContext>();
    }

    protected virtual void AddAuthenticationAndAuthorization()
    {
        // The returned options are captured by the OpenID Connect configurator below and read only
        // when that factory runs.
        var authOptions = m_services.AddAuthenticationAndAuthorizationBase(m_configuration, true);

        m_services.AddSingleton<IBackchannelNotifier, DefaultBackchannelNotifier>();
        m_services.AddSingleton<ITicketStore, UserSessionTicketStore>();


        // When the authentication system resolves the OpenID Connect handler from the container,
        // it gets the custom subclass.
        m_services.AddTransient<OpenIdConnectHandler, CustomOpenIdConnectHandler>();
        m_services.AddTransient<CustomOpenIdConnectEvents>();
        // The factory runs when OpenIdConnectOptions are first built; only then is the authority's
        // server certificate registered as trusted, before the configurator is returned.
        m_services.AddSingleton<IConfigureOptions<OpenIdConnectOptions>>(sp =>
        {
            var serverCertificateValidator = sp.GetRequiredService<IServerCertificateValidator>();
            serverCertificateValidator.AddTrustServerCertificates(authOptions.OpenIdConnect.Authority);

            var options = new WebConfigureOpenIdConnectOptions(
                serverCertificateValidator,
                authOptions.OpenIdConnect);

            // The events object is resolved from the container by type, which is why
            // CustomOpenIdConnectEvents is registered above.
            options.EventsType = typeof(CustomOpenIdConnectEvents);

            return options;
        });

    }

    protected virtual void AddUserSession()
    {
        m_services.AddNextSession(m_configuration);
        m_services.AddScoped<IUserSessionAccessor, UserSessionAccessor>();
        // Two separate scoped registrations, so within one scope each interface gets its own
        // UserSessionAccessor instance.
        m_services.AddScoped<IBaseUserSessionAccessor, UserSessionAccessor>();
    }


    private void MvcConfigure()
    {
        m_services.AddMvc(options =>
        {
            options.Filters.Add<OperationCancelledExceptionFilter>();

            // Inserted at index 0 so the sanitizing provider is asked before the built-in binder
            // providers; the first provider that returns a binder is used.
            options.ModelBinderProviders.Insert(0, new SanitizingModelBinderProvider());
        })
        .AddJsonOptions(options =>
        {
            // A null naming policy keeps property names as declared instead of converting them to
            // camelCase.
            options.JsonSerializerOptions.PropertyNamingPolicy = null;
            options.AllowInputFormatterExceptionMessages = false;
        })
        .AddNewtonsoftJson(_ => { })
        .AddControllersAsServices();

        m_services.AddRazorPages()
            .AddRazorRuntimeCompilation();
        m_services.Configure<MvcRazorRuntimeCompilationOptions>(options =>
        {
            // Lets runtime view compilation find Razor files embedded in this assembly under the
            // given namespace prefix.
            options.FileProviders.Add(
                 new EmbeddedFileProvider(typeof(ServiceProviderInitializerCore).GetTypeInfo().Assembly, "Allabex.WebNext.Core")
             );
        });
    }


    protected virtual void AddSignalR()
    {
        m_services.AddSignalR(options =>
        {
            options.EnableDetailedErrors = true;
            // Null removes the cap on the size of an incoming hub message.
            options.MaximumReceiveMessageSize = null;
        })
        .AddNewtonsoftJsonProtocol(options => options.PayloadSerializerSettings.ContractResolver = new DefaultContractResolver());

        m_services.AddSingleton<IActiveSessionStorage, ActiveSessionStorage>();
    }

    protected virtual void AddTelemetry()
    {
        // The configured application name is used when it is non-empty; otherwise a fixed default
        // name is passed, together with the entry assembly's file version.
        m_services.AddTelemetry(
            m_configuration,
            !string.IsNullOrEmpty(CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName) ?
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName :
            "Бюджет-NEXT", FileVersion);
    }

    protected virtual void AddSanitizer()
    {
        m_services.AddSanitizer(m_configuration);
    }

    protected virtual void AddNoSqlCache()
    {
        // The builder is always created; a Redis check is added only when the NoSqlCache setting
        // is non-blank, parses as Redis and has a connection string.
        var healthChecksBuilder = m_services.AddHealthChecks();



        var nosqlCaheConfigString = CustomSettings<SystemSettings, PlatformConfigSection>.Config.NoSqlCache?.Trim();
        if (!string.IsNullOrEmpty(nosqlCaheConfigString))
        {
            var cashConfig = CacheManagerProvider.NoSqlCacheConfiguration.Parse(nosqlCaheConfigString);

            if (cashConfig.CacheType == CacheManagerProvider.NoSqlCacheType.Redis)
            {
                if (!string.IsNullOrEmpty(cashConfig.Connection))
                {
                    // Passing true ignores unknown keys instead of throwing; ToString turns the
                    // parsed options back into the connection string the health check expects.
                    var redisConfigOptions = StackExchange.Redis.ConfigurationOptions.Parse(cashConfig.Connection, true);
                    healthChecksBuilder.AddRedis(redisConfigOptions.ToString());
                }
            }
        }
    }
    protected virtual void AddNewsService()
    {
        m_services.AddHttpNewsServiceClient(m_configuration);
        // The events of the news service are polled for the signed-in profiles when it is used.
        if (!string.IsNullOrEmpty(m_configuration.GetSection(NewsServiceSettings.NAME).Get<NewsServiceSettings>()?.Url))
            m_services.AddHostedService<Allabex.WebNext.Core.Services.PollingNewsService.EventsPollingBackgroundService>();
    }

    private void AddMailService()
    {
        m_services.AddScoped<IDefaultMailManager, MailManager>();
        m_services.AddHttpMailServiceClient(m_configuration);
    }

    protected virtual void AddSysCleaner()
    {
        var cleanerConfigSection = m_configuration.GetSection("SysCleaner");
        m_services.Configure<SysCleanerSettings>(cleanerConfigSection);
        // Scoped, so each scope gets its own scheduler.
        m_services.AddScoped<ISchedulerService, DailySchedulerService>();
        m_services.AddSingleton<ISysCleanerService, SysCleanerService>();
        // The hosted service is the same singleton instance that is injected through
        // ISysCleanerService; the cast fails if that interface is registered to another type.
        m_services.AddHostedService(sp => (SysCleanerService)sp.GetRequiredService<ISysCleanerService>());
    }

    protected virtual void AddIpFilter()
    {
        var safeListSettingsConfigSection = m_configuration.GetSection("SafeListSettings");
        m_services.Configure<SafeListSettings>(safeListSettingsConfigSection);
        m_services.AddSingleton<ISafeListService, SafeListService>();
    }
    protected virtual void AddLicensing()
    {
        m_services.AddHttpLicensingClient(m_configuration);
    }

    protected virtual void AddHelpAndSupportInfo()
    {
        var helpAndSupportSection = m_configuration.GetSection("HelpAndSupportInfo");
        m_services.Configure<HelpAndSupportInfo>(helpAndSupportSection);
    }

    protected virtual void HttpServiceConfigure()
    {
        // Browsers are told to use HTTPS for 60 days, including subdomains; localhost is excluded.
        m_services.AddHsts(options =>
        {
            options.Preload = true;
            options.IncludeSubDomains = true;
            options.MaxAge = TimeSpan.FromDays(60);
            options.ExcludedHosts.Add("localhost");
        });

        var serviceSettingsSection = m_configuration.GetSection("ServiceSettings");

        // Without a ServiceSettings section, ForwardedHeadersOptions keep their defaults.
        if (serviceSettingsSection.Exists())
        {
            var serviceSettings = serviceSettingsSection.Get<ServiceSettings>();

            m_services.Configure<ForwardedHeadersOptions>(options =>
            {
                options.ForwardedHeaders = ForwardedHeaders.XForwardedFor | ForwardedHeaders.XForwardedProto;
                // Null removes the limit of one entry, so every value in X-Forwarded-For is
                // processed.
                options.ForwardLimit = null;

                if (serviceSettings.ForwardedHeadersKnownProxies != null)
                {
                    foreach (string line in serviceSettings.ForwardedHeadersKnownProxies)
                    {
                        if (string.IsNullOrEmpty(line)) continue;

                        string[] parts = line.Split('/');
                        if (parts.Length == 2)
                        {
                            options.KnownNetworks.Add(new Microsoft.AspNetCore.HttpOverrides.IPNetwork(IPAddress.Parse(parts[0]), int.Parse(parts[1])));
                        }
                        else
                        {
                            // Any other entry, such as a host name or a bare IP, is resolved
                            // through DNS once, when the options are built, and every returned
                            // address becomes a known proxy.
                            Array.ForEach(Dns.GetHostAddresses(line), ip => options.KnownProxies.Add(ip));
                        }
                    }
                }
            });
        }

        m_services.AddHttpContextAccessor();
        m_services.AddResponseCaching();
        m_services.AddResponseCompression(options =>
        {
            var mimeTypes = new[]
            {
                "text/plain", "text/html", "font/woff2", "text/css",
                "application/javascript", "image/x-icon", "image/png", "image/svg+xml"
            };

            options.EnableForHttps = true;
            // Extends the framework's default compressible types instead of replacing them.
            options.MimeTypes = ResponseCompressionDefaults.MimeTypes.Concat(mimeTypes);
            // Listing providers explicitly means only gzip and Brotli are offered.
            options.Providers.Add<GzipCompressionProvider>();
            options.Providers.Add<BrotliCompressionProvider>();
        });

        m_services.Configure<GzipCompressionProviderOptions>(options =>
        {
            options.Level = CompressionLevel.Optimal;
        });

        m_services.AddAntiforgery(options =>
        {
            // Antiforgery does not add its X-Frame-Options header to responses.
            options.SuppressXFrameOptionsHeader = true;
        });
    }

    protected virtual void ConfigureAppStyleOptions()
    {
        m_services.Configure<AppStyleOptions>(options =>
        {
            IConfigurationSection appStyleSection = m_configuration.GetSection("AppStyle");

            // A missing or unrecognised Type value falls back to AppStyleType.System;
            // Enum.TryParse also accepts numeric strings.
            options.Type = Enum.TryParse<AppStyleType>(appStyleSection["Type"], out var type)
                ? type
                : AppStyleType.System;

            options.BaseUrl = appStyleSection["BaseUrl"];
            // Get returns null when the subsection is absent, so these paths may be null.
            options.ImagesPaths = appStyleSection.GetSection("AppStyleImagesPaths")
                .Get<AppStyleImagesPaths>();
            options.FavIconsPaths = appStyleSection.GetSection("AppStyleFavIconsPaths")
                .Get<AppStyleFavIconsPaths>();
        });
    }

    protected virtual void ConfigurePathBaseOptions()
    {
        m_services.Configure<PathBaseOptions>(options =>
        {
            var serviceSettingsPathBase = m_configuration.GetValue<string>("ServiceSettings:PathBase");
            // Normalises to one leading slash and no trailing slash: "app/" and "/app/" become
            // "/app", "a/b/" becomes "/a/b", and empty, null or "/" become "/".
            serviceSettingsPathBase = string.IsNullOrEmpty(serviceSettingsPathBase) ?
                                        "/" :
                                        ("/" + serviceSettingsPathBase.Trim('/'));

            options.PathBase = serviceSettingsPathBase;
        });
    }

    protected virtual void ConfigureNextBundlerOptions()
    {
        m_services.Configure<NextBundlerOptions>(options =>
        {
            string? outputDir = m_configuration.GetValue<string>("NextBundler:OutputDir");
            // The output directory defaults to "next-app" when the setting is missing or empty.
            options.OutputDir = string.IsNullOrEmpty(outputDir) ? "next-app" : outputDir ;
        });
    }
}
