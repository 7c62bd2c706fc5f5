/*
 * Registers the HTTP Bugzilla service client in the dependency container and returns the same
 * collection so registration calls can be chained.
 */
using Allabex.BugzillaService.Client;
using Allabex.DbClient;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.Bugzilla
{
    public static class BugzillaExtensions
    {
        public static IServiceCollection AddBugzilla(
            this IServiceCollection services,
            IConfiguration configuration)
        {
            // Client configuration is read from the supplied configuration.
            services.AddHttpBugzillaServiceClient(configuration);

            return services;
        }
    }
}
