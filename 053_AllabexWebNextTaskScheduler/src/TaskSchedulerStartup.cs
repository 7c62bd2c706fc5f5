using Allabex.TaskSchedulerService.Client;
using Allabex.WebNext.TaskScheduler.Providers;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.TaskScheduler
{
    /// <summary>
    /// Начальная настройка планировщика задач.
    /// </summary>
    public static class TaskSchedulerStartup
    {
        /// <summary>
        /// Зарегистрировать подсистемы.
        /// </summary>
        /// <param name="services">Коллекция для регистрации сущностей.</param>
        /// <param name="configuration">Конфигурация приложения.</param>
        public static void ConfigureServices(IServiceCollection services, IConfiguration configuration)
        {
            // This duplicates AddTaskScheduler, so use only one of the two to avoid double
            // registration.
            services.AddHttpTaskSchedulerClient(configuration);

            // TaskSchedulerHelper needs SchedulerTaskTypesProvider, which this method does not
            // register itself; it must be registered elsewhere with a singleton-compatible
            // lifetime or resolution fails.
            services.AddSingleton<TaskSchedulerHelper>();
        }
    }
}
