/*
 * Boots the SMEV service host. A bootstrap Serilog logger covers startup. RunAsync then builds a
 * generic host whose configuration comes from appsettings.json under the application data path,
 * copies settings into the static SystemSettings and into options, and wires the Autofac modules.
 * Command-line parsing decides whether to exit early and whether Windows-service hosting, the
 * SmevWorker hosted service and worker initialisation are set up. Database connection values are
 * resolved only after the host is built, because SmevServiceSettings is read back from the
 * container; they are then pushed into ApplicationContext, SystemSettings and the
 * DbConnectionConfig options.
 */
using Autofac;
using Autofac.Core;
using Autofac.Extensions.DependencyInjection;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Logging;
using Allabex.Core.ModelRegistrations;
using Allabex.Core.Registrations.AutofacModules;
using Allabex.DbClient;
using Allabex.EOD.Autofac;
using Allabex.SMEV.DomainModels;
using Allabex.SMEV.DomainObjects;
using Allabex.SMEV.Service2.Configuration;
using Allabex.SMEV.Service2.SmevService;
using Allabex.SMEV.Service2.SmevWorkers;
using Allabex.SMEV.Service2.Platform;
using Allabex.SMEV.WS;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.Internal;
using Microsoft.Extensions.Options;
using Serilog;
using Serilog.Configuration;
using System.Runtime.InteropServices;
using Allabex.Utilities;
using Allabex.SMEV.Service2.CommandLine;
using Microsoft.Extensions.Hosting.WindowsServices;
using Microsoft.Extensions.Caching.Memory;

namespace Allabex.SMEV.Service2
{
    public static class Program
    {
        /// <summary>
        /// The external data path is stored before anything reads RuntimeHelper paths, since the
        /// bootstrap logger's DefaultLogPath is derived from it.
        /// </summary>
        public static async Task Main(string[] args)
        {
            var externalApplicationDataPath = CommandLineHelper.GetApplicationDataPath(args);
            RuntimeHelper.ExternalApplicationDataPath = externalApplicationDataPath;

            // Bootstrap logger used until the host's Serilog registration in ConfigureLogger
            // replaces it; it writes under RuntimeHelper.DefaultLogPath rather than
            // Loggers.LogDirectory.
            Log.Logger = new LoggerConfiguration()
                .Enrich.FromLogContext()
                .WriteTo.AddWriteToFile(RuntimeHelper.DefaultLogPath)
                .WriteTo.Console(outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateBootstrapLogger();

            try
            {
                LogRuntimeInformation();

                Log.Information("Starting service.");

                await RunAsync(args).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Exceptions from host setup or from the running host are logged here instead of
                // rethrown, so Main completes normally.
                Log.Fatal(ex, "Error starting service.");
            }
            finally
            {
                // Flushes buffered sinks, including the shared log file, before the process ends.
                await Log.CloseAndFlushAsync().ConfigureAwait(false);
            }
        }

        private static void LogRuntimeInformation()
        {
            Log.Information($"OSDescription: {RuntimeInformation.OSDescription}");
            Log.Information($"OSArchitecture: {RuntimeInformation.OSArchitecture}");
            Log.Information($"FrameworkDescription: {RuntimeInformation.FrameworkDescription}");
            Log.Information($"RuntimeIdentifier: {RuntimeInformation.RuntimeIdentifier}");
            Log.Information($"ProcessArchitecture: {RuntimeInformation.ProcessArchitecture}");
        }

        private static async Task RunAsync(string[] args)
        {
            // Makes legacy code-page encodings, which .NET does not include by default, available
            // to Encoding.GetEncoding for the whole process.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            var builder = Host.CreateApplicationBuilder(args);

            #region Конфигурация как сервиса

            // Exit stops the process at once with code -1, before any configuration is loaded.
            // ServiceRun gates the Windows-service lifetime, the SmevWorker registration and
            // worker setup below.
            var commandLineResult = CommandLineHelper.ParseAndAction(args, builder);

            if (commandLineResult.Exit)
                Environment.Exit(-1);

            var smevServicePath = new SmevServicePath();

            var webHostEnv = new WebHostEnvironment(builder.Environment);
            // IsInsideEnvironment is true only for the Development and Staging host environments.
            var appEnvironment = new SmevServiceAppEnvironment(webHostEnv, smevServicePath)
            {
                IsInsideEnvironment = builder.Environment.IsDevelopment() || builder.Environment.IsStaging()
            };

            // Order matters: the JSON files must be added before CreateSystemSettings captures the
            // configuration root and before CreateOptions binds sections from it.
            ConfigureConfiguration(builder, smevServicePath);

            CreateSystemSettings(builder.Configuration);

            CreateOptions(builder.Services, builder.Configuration);

            ConfigureAutofac(builder, appEnvironment, smevServicePath);
            ConfigureLogger(builder);
            if (commandLineResult.ServiceRun)
            {
                ConfigureWindowsService(builder);
            }
            // Called whether or not ServiceRun is set; it only has an effect on Linux.
            ConfigureLinux(builder);
            if (commandLineResult.ServiceRun)
            {
                builder.Services.AddHostedService<SmevWorker>();
            }

            #endregion

            // Build runs the Autofac container callback stored by ConfigureAutofac and produces
            // the provider that the following steps read from.
            var host = builder.Build();

            #region Конфигурация как сервиса

            // ConfigureConfiguration registered this instance as a singleton after checking that
            // it exists.
            var smevServiceSettings = host.Services.GetService<SmevServiceSettings>();

            ConfigureSystemSettings(host.Services, smevServiceSettings);
            if (commandLineResult.ServiceRun)
            {
                ConfigureWorkers(smevServiceSettings);
            }

            #endregion

            Log.Information("ContentRootPath: " + builder.Environment.ContentRootPath);
            Log.Information("StartupPath: " + SmevServicePath.StartupPath);
            Log.Information("AppPath: " + smevServicePath.ApplicationDataPath);
            Log.Information("TempPath: " + smevServicePath.ApplicationTempPath);

            // LogConfig is bound from the SystemSettings section; if the options cannot be
            // resolved, startup fails.
            var logConfig = host.Services.GetService<IOptions<LogConfig>>()?.Value;

            if (logConfig == null)
            {
                throw new Exception("Конфигурация LogConfig не найдена.");
            }

            Log.Information("LogDirectory: " + Loggers.LogDirectory);
            Log.Information($"LogLevel: {logConfig.LogLevel}");

            // Runs until the host stops; Main then flushes the logs.
            await host.RunAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Builds the static SystemSettings from the full configuration root, then overrides it: no
        /// app server, caching disabled, and both log path settings set to the OS-dependent logs
        /// folder name.
        /// </summary>
        private static void CreateSystemSettings(IConfigurationRoot configuration)
        {
            PlatformConfigSection config = new PlatformConfigSection
            {
                ConfigurationRoot = configuration
            };
            SystemSettings.Create(config);
            SystemSettings.Config.UseAppServer = false;
            SystemSettings.Config.Caching = Caching.Disable;
            SystemSettings.Config.LogsPath = RuntimeHelper.LogsPath;
            SystemSettings.Config.CustomLogDirectory = RuntimeHelper.LogsPath;
        }

        /// <summary>
        /// Writes the non-public instance field m_configurationSectionProxy of a settings object
        /// through reflection, replacing the section proxy it reads from. The field is looked up on
        /// TSettings by that exact name.
        /// </summary>
        private static void SetConfigurationSectionProxy<TSettings, TCustomSettings, TConfigurationSection>(
            TSettings settings,
            ConfigurationSectionProxy<TConfigurationSection> configurationSectionProxy)
            where TSettings : CustomSettings<TCustomSettings, TConfigurationSection>
            where TCustomSettings : CustomSettings<TCustomSettings, TConfigurationSection>, new()
            where TConfigurationSection : class, new()
        {
            var field = typeof(TSettings).GetField("m_configurationSectionProxy",
                System.Reflection.BindingFlags.NonPublic
                | System.Reflection.BindingFlags.Instance);
            field.SetValue(settings, configurationSectionProxy);
        }

        /// <summary>
        /// Both option types bind from the same SystemSettings section, so they read keys from one
        /// shared block.
        /// </summary>
        private static void CreateOptions(IServiceCollection services, ConfigurationManager configuration)
        {
            var section = configuration.GetSection("SystemSettings");
            services.Configure<LogConfig>(section);
            services.Configure<DbConnectionConfig>(section);
        }

        /// <summary>
        /// Resolves the SmevConnectionString entry from the configured connection list. It copies
        /// the entry into three places that different code reads: ApplicationContext.Current, the
        /// static SystemSettings.Config and the DbConnectionConfig options. ConnectionTimeout and
        /// CommandTimeout map onto the properties suffixed with 2.
        /// </summary>
        private static void ConfigureSystemSettings(IServiceProvider serviceProvider, SmevServiceSettings settings)
        {
            ConnectionSettings connectionSettings = DbConnectionHelper.GetConnectionSettings(
                settings.DbConnectionSettings,
                "SmevConnectionString");

            ApplicationContext.Current.ConnectionSettings = connectionSettings;

            SystemSettings.Config.DataSourceType = connectionSettings.DataSourceType;
            SystemSettings.Config.Server = connectionSettings.Server;
            SystemSettings.Config.DataBase = connectionSettings.DataBase;
            SystemSettings.Config.UserName = connectionSettings.UserName;
            SystemSettings.Config.Password = connectionSettings.Password;
            SystemSettings.Config.IsNTLM = connectionSettings.IsNtlm;
            SystemSettings.Config.ConnectionTimeout2 = connectionSettings.ConnectionTimeout;
            SystemSettings.Config.CommandTimeout2 = connectionSettings.CommandTimeout;

            ConfigureOptions(serviceProvider, connectionSettings);
        }

        private static void ConfigureOptions(IServiceProvider serviceProvider, ConnectionSettings connectionSettings)
        {
            // IOptions<T> caches its bound Value, so assigning properties here changes what every
            // later consumer of IOptions<DbConnectionConfig> receives. This overwrites any values
            // bound from the SystemSettings section.
            var options = serviceProvider.GetService<IOptions<DbConnectionConfig>>()?.Value;

            if (options == null)
            {
                throw new Exception("Конфигурация DbConnectionConfig не найдена.");
            }

            options.DataSourceType = connectionSettings.DataSourceType;
            options.Server = connectionSettings.Server;
            options.DataBase = connectionSettings.DataBase;
            options.UserName = connectionSettings.UserName;
            options.Password = connectionSettings.Password;
            options.ConnectionTimeout2 = connectionSettings.ConnectionTimeout;
            options.CommandTimeout2 = connectionSettings.CommandTimeout;
        }

        private static void ConfigureWorkers(SmevServiceSettings settings)
        {
            // Reached only when ServiceRun is set, after the container exists.
            WorkersManager.InitBySettings(settings);
        }

        private static void ConfigureLogger(HostApplicationBuilder builder)
        {
            // Replaces the bootstrap logger once the host is built; from then on file output goes
            // to Loggers.LogDirectory instead of the bootstrap path.
            builder.Services.AddSerilog((services, loggerConfiguration) => loggerConfiguration
                .Enrich.FromLogContext()
                .WriteTo.AddWriteToFile(Loggers.LogDirectory)
                .WriteTo.Console(outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
            );
        }

        private static LoggerConfiguration AddWriteToFile(this LoggerSinkConfiguration loggerConfiguration, string logPath)
        {
            // Date-rolled file, e.g. AllabexSmevService_20240101.log; each file is capped at 1
            // GiB (1073741824 bytes), and 31 files are kept, about one month of daily logs. shared
            // allows other processes to write to the same file.
            return loggerConfiguration.File(Path.Combine(logPath, "AllabexSmevService_.log"),
                    outputTemplate:
                    "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Scope} {Message:lj}{NewLine}{Exception}{NewLine}--------------------------------------------------{NewLine}",
                    fileSizeLimitBytes: 1073741824,
                    shared: true,
                    rollingInterval: RollingInterval.Day,
                    retainedFileCountLimit: 31);
        }

        private static void ConfigureConfiguration(HostApplicationBuilder builder, SmevServicePath smevServicePath)
        {
            // Called before the JSON source is added. appsettings.json is added as required and
            // resolved against ApplicationDataPath, so a missing file stops startup.
            smevServicePath.ConfigureConfigurationFile();

            builder.Configuration
                .SetBasePath(smevServicePath.ApplicationDataPath)
                .AddJsonFile("appsettings.json");

            // In Development, appsettings.Development.json is layered on top as optional, so its
            // keys override the base file.
            if (builder.Environment.IsDevelopment())
            {
                var configFilename = GetConfigFilename("appsettings.json", Environments.Development);
                builder.Configuration.AddJsonFile(configFilename, true);
            }
            
            // A missing section ends the process with exit code 1, which the null-forgiving
            // operator on the registration below relies on.
            var smevServiceSettings = builder.Configuration.GetSection(nameof(SmevServiceSettings)).Get<SmevServiceSettings>();
            if (smevServiceSettings == null)
            {
                Log.Fatal($"Не заданы настройки сервиса \"{nameof(SmevServiceSettings)}\".");
                Environment.Exit(1);
            }

            CheckSettings(smevServiceSettings);

            builder.Services.AddSingleton(smevServiceSettings!);
        }

        /// <summary>
        /// Runs two checks, each ending the process with code 1 on failure. First, no two entries
        /// may share a connection string after trimming: "Server=a" and " Server=a " fall into one
        /// group of count 2, and entries without a connection string all group under the null key.
        /// Second, the SmevConnectionString entry must be readable by DbConnectionHelper; only the
        /// exception matters, the result is discarded.
        /// </summary>
        private static void CheckSettings(SmevServiceSettings settings)
        {
            var groups = settings.DbConnectionSettings
                .GroupBy(connectionSettings => connectionSettings.ConnectionString?.Trim())
                .Where(grouping => grouping.Count() > 1)
                .ToList();
            if (groups.Count > 0)
            {
                Log.Fatal("Недопустимо указывать несколько соединений к одной базе данных.");
                Environment.Exit(1);
            }

            try
            {
                DbConnectionHelper.GetDbConnectionInfo(settings.DbConnectionSettings, "SmevConnectionString");
            }
            catch (Exception e)
            {
                Log.Fatal(e, "Ошибка при чтении настройки подключения к БД \"SmevConnectionString\".");
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Inserts the environment before the extension: ("appsettings.json", "Development") gives
        /// name "appsettings" and extension ".json", so the result is
        /// "appsettings.Development.json".
        /// </summary>
        private static string GetConfigFilename(string baseConfigFilename, string environment)
        {
            var name = Path.GetFileNameWithoutExtension(baseConfigFilename);
            var extension = Path.GetExtension(baseConfigFilename);
            return name + "." + environment + extension;
        }

        /// <summary>
        /// On Linux, the console lifetime stops the host on Ctrl+C or SIGTERM.
        /// </summary>
        private static void ConfigureLinux(HostApplicationBuilder builder)
        {
            if (!RuntimeHelper.IsLinux) return;
            builder.Services.AddSingleton<IHostLifetime, ConsoleLifetime>();
        }

        /// <summary>
        /// Does nothing off Windows. AddWindowsService registers its own IHostLifetime; registering
        /// SmevWindowsServiceLifetime afterwards makes it the one resolved, since the last
        /// registration of a service wins.
        /// </summary>
        private static void ConfigureWindowsService(HostApplicationBuilder builder)
        {
            if (!RuntimeHelper.IsWindows) return;
            builder.Services.AddWindowsService(options =>
            {
                options.ServiceName = "Allabex Smev Service";
            });

            builder.Services.AddSingleton<IHostLifetime, SmevWindowsServiceLifetime>();
        }


        private static void ConfigureAutofac(IHostApplicationBuilder appBuilder, IAppEnvironment appEnvironment, SmevServicePath smevServicePath)
        {
            // The callback is stored and runs during builder.Build(). At that point Autofac
            // becomes the service provider and also receives the services added earlier to
            // builder.Services.
            appBuilder.ConfigureContainer(new AutofacServiceProviderFactory(), containerBuilder =>
                    ConfigureContainer(containerBuilder, appBuilder, appEnvironment, smevServicePath));
        }

        private static void ConfigureContainer(ContainerBuilder builder, IHostApplicationBuilder appBuilder, IAppEnvironment appEnvironment, SmevServicePath smevServicePath)
        {
            // MemoryCacheOptions implements IOptions<MemoryCacheOptions> by returning itself, so
            // default options feed the single shared MemoryCache.
            builder.RegisterType<MemoryCacheOptions>().As<IOptions<MemoryCacheOptions>>();
            builder.RegisterType<MemoryCache>().As<IMemoryCache>().SingleInstance();

            builder.RegisterInstance(smevServicePath).SingleInstance();

            builder.RegisterInstance(appEnvironment).SingleInstance();

            // Every request for ApplicationContext gets the same SmevServiceContext.
            builder.RegisterType<SmevServiceContext>().As<ApplicationContext>().SingleInstance();

            // Where several modules register the same service, Autofac resolves the later one, so
            // SmevServiceModule, added last, takes precedence.
            builder.RegisterModule(new ServiceLayerModule(appEnvironment, appBuilder.Configuration));
            builder.RegisterModule(new ModelModule(appEnvironment));

            builder.RegisterModule(new EodModule(appEnvironment));
            builder.RegisterModule<SmevDomainObjectsModule>();
            builder.RegisterModule(new SmevDomainModelsModule(false));
            builder.RegisterModule<SmevWSModule>();

            builder.RegisterModule<SmevServiceModule>();
        }
    }
}
