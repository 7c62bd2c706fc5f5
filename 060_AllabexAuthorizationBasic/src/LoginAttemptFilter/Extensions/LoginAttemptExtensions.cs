using System;
using System.Threading.Tasks;
using Allabex.LoginAttemptFilter.Services;
using Allabex.LoginAttemptFilter.Services.Default;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.LoginAttemptFilter.Extensions
{
    public static class LoginAttemptExtensions
    {
        /// <summary>
        /// Registers the in-memory <see cref="LoginAttemptManager"/> with settings from the section "LoginAttempts".
        /// </summary>
        public static IServiceCollection AddLoginAttemptManager(this IServiceCollection services, IConfiguration configuration)
        {
            services.Configure<LoginAttemptSettings>(configuration.GetSection(LoginAttemptSettings.NAME));
            // One instance keeps the counters of all requests.
            services.AddSingleton<ILoginAttemptManager, LoginAttemptManager>();
            return services;
        }

        /// <summary>
        /// Checks the login attempts for the request's context.
        /// </summary>
        public static Task<TimeSpan> CheckLoginAttemptsAsync(this ILoginAttemptManager manager, string login, HttpRequest request)
        {
            return manager.CheckLoginAttemptsAsync(login, request.HttpContext);
        }
    }
}
