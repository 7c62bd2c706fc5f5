using Allabex.ServiceFias.Data;
using Allabex.ServiceFias.Formats;
using Allabex.ServiceFias.Jobs;
using Allabex.ServiceFias.Options;
using Allabex.ServiceFias.UpdateData;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using Microsoft.Extensions.DependencyInjection;
using Quartz;

namespace Allabex.ServiceFias
{
    /// <summary>
    /// The address service: the look-up API and the daily registry update (Quartz job LoadFias).
    /// Settings come from the section "ServiceFias" of appsettings.json.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            // appsettings.json lies beside the program too, for a start from any working folder; the
            // environment and the command line still override it.
            var appSettings = new JsonConfigurationSource { Path = Path.Combine(AppContext.BaseDirectory, "appsettings.json"), Optional = true };
            appSettings.ResolveFileProvider();
            builder.Configuration.Sources.Insert(0, appSettings);
            var services = builder.Services;

            services.AddControllers();
            services.AddAuthentication(BasicAuthenticationHandler.SCHEME)
                .AddScheme<AuthenticationSchemeOptions, BasicAuthenticationHandler>(BasicAuthenticationHandler.SCHEME, null);
            services.AddAuthorization();

            services.AddSingleton(sp => sp.GetRequiredService<IConfiguration>().GetSection("ServiceFias").Get<ServiceFiasOptions>() ?? new ServiceFiasOptions());
            services.AddSingleton<NalogFiasService>();
            services.AddSingleton<DbClientFactory>();
            services.AddSingleton<DataFormatFactory>(_ => fiasType => fiasType == FiasType.Gar ? new GarFormat() : new FiasFormat());
            services.AddTransient<LoadXml>();
            services.AddSingleton<Func<LoadXml>>(sp => () => sp.GetRequiredService<LoadXml>());
            services.AddTransient<LoadData>();
            services.AddQuartz();

            var app = builder.Build();
            ParametersConfig.Options = app.Services.GetRequiredService<ServiceFiasOptions>();

            app.UseAuthentication();
            app.UseAuthorization();
            app.MapControllers();

            FiasSheduler.Start(app.Services.GetRequiredService<ISchedulerFactory>());
            app.Run();
        }
    }
}
