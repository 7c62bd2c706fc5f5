using System;
using System.Threading.Tasks;
using Allabex.Core.WebNext;
using Allabex.WebNext.Core;
using Allabex.WebNext.DbAdmin.Modules;
using Autofac;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Serilog;

namespace Allabex.WebNext.DbAdmin
{
    public abstract class Program
    {
        public static async Task<int> Main(string[] args)
        {
            try
            {
                await BaseWebAppBuilder.CreateBuilder<DbAdminWebAppBuilder>(args).Build().RunAsync();
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Log.Fatal(ex, "Host terminated unexpectedly");
                return 1;
            }
            finally
            {
                await Log.CloseAndFlushAsync();
            }
        }
    }

    /// <summary>
    /// The web SQL administrator on the web core: its controllers on the web core's sessions (Allabex.WebNext.Core's session
    /// accessor over them), the password sign-in of that core (AuthorizationManager/Authorize on a connection profile),
    /// the models by their providers and the administrator's own module.
    /// </summary>
    public class DbAdminWebAppBuilder : WebAppBuilder
    {
        protected override void ConfigureServices(IServiceCollection services, ConfigurationManager configuration)
        {
            base.ConfigureServices(services, configuration);

            // That core's context of the application, for the system administrator only (its sign-in and mail read it).
            var context = Allabex.Core.WebNext.Models.WebApplicationContext.Current;
            WebApplicationContext.Current = new WebApplicationContext
            {
                Configuration = context.Configuration,
                IsSignalRConnectionType = context.IsSignalRConnectionType,
                SysAdminOnly = true
            };

            services.AddSingleton<Allabex.WebNext.Core.Cache.IUserSessionStorage, Allabex.WebNext.Core.Cache.CoreUserSessionStorage>();
            services.AddScoped<IUserSessionAccessor, UserSessionAccessor>();
            services.AddSingleton<Allabex.WebNext.Core.Cache.ISessionStorage, Allabex.WebNext.Core.Cache.MemorySessionStorage>();
            // The web session the sign-in keeps its new client id in.
            Allabex.WebNext.Core.Extensions.SessionServiceExtensions.AddNextSession(services, configuration);
        }

        protected override void ConfigureContainer(HostBuilderContext context, ContainerBuilder builder)
        {
            base.ConfigureContainer(context, builder);

            // That core's sign-in by password with the models and the list cache its sign-in manager needs, as 049 registers them.
            builder.RegisterModule(new Allabex.WebNext.Core.Managers.AuthProviderModule());
            builder.RegisterModule(new Allabex.Core.ModelRegistrations.ModelModule(context.Configuration));
            builder.RegisterModule(new Allabex.WebNext.Core.ServiceModuleRegistration.ListStorageModule(context.Configuration));
            builder.RegisterModule(new Allabex.WebNext.Core.Models.Documents.DocumentProviderModule());
            builder.RegisterType<Allabex.Core.Data.DomainProxy>().As<Allabex.Core.Data.IDomainProxy>().SingleInstance();
            builder.RegisterType<Allabex.WebNext.ListCache.DbAccess.ListCacheSQLiteAdapter>();
            builder.RegisterType<Allabex.Core.DomainObjects.Adapters.SettingsAdapter>();
            builder.RegisterType<LoginManager>().As<Allabex.WebNext.Core.Models.Login.ILoginManager>().SingleInstance();
            builder.RegisterType<Allabex.Archiver.SevenZipArchiver>();
            builder.RegisterModule<DbAdminModule>();
        }

        protected override void AddMiddlewares(IApplicationBuilder app)
        {
            base.AddMiddlewares(app);
            app.UseSession();
        }
    }
}
