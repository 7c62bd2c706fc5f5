using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainObjects.Adapters.TaskScheduler;
using Allabex.TaskSchedulerService.Client.Configuration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace Allabex.TaskSchedulerService.Client
{
    /// <summary>
    /// Registration of the task scheduler service client.
    /// </summary>
    public static class TaskSchedulerClientExtensions
    {
        /// <summary>
        /// Registers the settings of the section "TaskScheduler", the service's adapter
        /// (<see cref="RemoteTaskSchedulerAdapter"/>, on a client of the HTTP client factory), and, once,
        /// the application's task types (<see cref="SchedulerTaskTypesProvider"/>, with the settings' task assemblies) and its
        /// <see cref="Core.DomainModels.TaskScheduler.TaskScheduler"/>, both singletons.
        /// </summary>
        public static IServiceCollection AddHttpTaskSchedulerClient(this IServiceCollection services, IConfiguration configuration)
        {
            services.Configure<TaskSchedulerSettings>(configuration.GetSection(TaskSchedulerSettings.NAME));
            services.AddHttpClient<RemoteTaskSchedulerAdapter>();
            services.TryAddSingleton(provider => new SchedulerTaskTypesProvider(provider.GetRequiredService<IOptions<TaskSchedulerSettings>>().Value.TaskAssemblies));
            services.TryAddSingleton<Core.DomainModels.TaskScheduler.TaskScheduler>();
            return services;
        }
    }
}
