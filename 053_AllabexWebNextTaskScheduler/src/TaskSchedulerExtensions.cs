/*
 * Registers the HTTP task scheduler client and one shared TaskSchedulerHelper, returning the
 * collection for chaining.
 */
using Allabex.TaskSchedulerService.Client;
using Allabex.WebNext.TaskScheduler.Providers;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.TaskScheduler
{
    public static class TaskSchedulerExtensions
    {
        public static IServiceCollection AddTaskScheduler(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddHttpTaskSchedulerClient(configuration);

            // As a singleton, one helper instance serves the whole application.
            services.AddSingleton<TaskSchedulerHelper>();
       
            return services;
        }
    }
}
