/*
 * Builds and runs the web host of the upload service. It sets up JSON controllers, cookie
 * authentication and a login attempt limiter fed from the service's settings. The upload service
 * singleton is configured and started when first resolved and stopped when the host is stopping.
 */
using System;
using Allabex.LoginAttemptFilter.Extensions;
using Allabex.LoginAttemptFilter.Services.Default;
using Allabex.UploadService.Configuration;
using Allabex.UploadService.Logging;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Allabex.UploadService
{
    /// <summary>
    /// Web host of the upload service: settings from the "UploadService" section, cookie sign-in
    /// (Basic credentials are checked per call by ApiAccess), the controllers' routes.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);

            // A null naming policy keeps JSON property names as declared instead of turning them
            // into camel case.
            builder.Services.AddControllers()
                .AddJsonOptions(o => o.JsonSerializerOptions.PropertyNamingPolicy = null);
            // A denied request gets status 403 instead of a redirect to an access denied page.
            builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme)
                .AddCookie(o => o.Events.OnRedirectToAccessDenied = c => { c.Response.StatusCode = 403; return Task.CompletedTask; });
            builder.Services.AddLoginAttemptManager(builder.Configuration);
            // The limiter settings come from the service's own settings, so resolving them also
            // builds and starts the service; the lock period is in seconds, e.g. 300 gives five
            // minutes.
            builder.Services.AddOptions<LoginAttemptSettings>().Configure<IUploadService>((options, service) =>
            {
                options.LoginAttempts = service.Settings.AuthorizationLoginAttempts;
                options.LockPeriod = TimeSpan.FromSeconds(service.Settings.AuthorizationLockPeriod);
            });
            builder.Services.AddSingleton<IUploadService>(sp =>
            {
                var settings = new ConfigFileSettings(sp.GetRequiredService<IConfiguration>().GetSection("UploadService"));
                var service = new UploadService();
                // The configuration steps run in this order and finish before Start; the logger
                // writes under the category "UploadService".
                service.BeginConfiguration(settings)
                    .CreateWorkingDirectories()
                    .DefineLogger(new ServiceLogger(sp.GetRequiredService<ILoggerFactory>().CreateLogger("UploadService")))
                    .EndConfigure();
                service.Start();
                return service;
            });

            var app = builder.Build();
            // The service starts with the host, not on the first call.
            app.Services.GetRequiredService<IUploadService>();

            // With an empty or missing path base, the routes are served at the root.
            var pathBase = app.Configuration["UploadService:HttpRequestPathBase"];
            if (!string.IsNullOrEmpty(pathBase))
            {
                app.UsePathBase(pathBase);
            }
            // The controllers read and write request and response bodies synchronously.
            app.Use((context, next) =>
            {
                var bodyControl = context.Features.Get<IHttpBodyControlFeature>();
                if (bodyControl != null)
                {
                    bodyControl.AllowSynchronousIO = true;
                }
                return next(context);
            });
            // Sets the user from the cookie before the controller endpoints run.
            app.UseAuthentication();
            app.MapControllers();
            // Resolving again returns the same singleton, so the instance that was started is the
            // one stopped.
            app.Lifetime.ApplicationStopping.Register(() => app.Services.GetRequiredService<IUploadService>().Stop());
            app.Run();
        }
    }
}
