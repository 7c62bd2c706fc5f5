using System;
using System.IO;
using System.Runtime.Caching;
using Allabex.UpdateService.Caching;
using Allabex.UpdateService.Configuration;
using Allabex.UpdateService.Logging;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.UpdateService
{
    /// <summary>
    /// Web host of the update service: the service configured from the XML file updateservice.config
    /// beside the program (or the file the ConfigFile setting names), cookie sign-in "Cookies", and
    /// the attribute-routed controllers.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);

            builder.Services.AddSingleton<IUpdateService>(sp => CreateUpdateService(sp.GetRequiredService<IWebHostEnvironment>(), sp.GetRequiredService<IConfiguration>()));
            builder.Services.AddSingleton<IAdminManager, AdminManager>();
            builder.Services.AddAuthentication("Cookies").AddCookie("Cookies");
            builder.Services.AddControllers();

            var app = builder.Build();

            // The service starts with the host, so a bad configuration file stops the start.
            app.Services.GetRequiredService<IUpdateService>();

            // The results of the controllers write the response body synchronously.
            app.Use((context, next) =>
            {
                context.Features.Get<IHttpBodyControlFeature>().AllowSynchronousIO = true;
                return next(context);
            });
            app.UseAuthentication();
            app.MapControllers();

            app.Run();
        }

        private static IUpdateService CreateUpdateService(IWebHostEnvironment environment, IConfiguration configuration)
        {
            string configFile = configuration["ConfigFile"] ?? Path.Combine(AppContext.BaseDirectory, "updateservice.config");

            var service = new UpdateService();
            service.BeginConfiguration(new ConfigFileSettings(environment, configFile))
                .CreateWorkingDirectories()
                .DefineLogger(new FileLogger(Path.Combine(AppContext.BaseDirectory, "App_Data", "LOGS", "updateservice.log")))
                .DefineCache(new ServiceWebCache(MemoryCache.Default))
                .EndConfigure();

            // The settings are read once; a change of the file is only logged.
            service.Settings.Changed += (s, e) => service.LogInfo(e.Message);
            service.Start();

            return service;
        }
    }
}
