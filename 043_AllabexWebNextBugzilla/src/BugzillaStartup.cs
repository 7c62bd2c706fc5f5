/*
 * Startup hook that registers the HTTP Bugzilla service client from configuration, doing the same
 * registration as the AddBugzilla extension.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Allabex.BugzillaService.Client;

namespace Allabex.WebNext.Bugzilla
{
    public static class BugzillaStartup
    {
        public static void ConfigureServices(
            IServiceCollection services,
            IConfiguration configuration)
        {
            services.AddHttpBugzillaServiceClient(configuration);
        }
    }
}
