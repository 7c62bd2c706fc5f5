// Stands in for the task runner of the outside task scheduler service: it runs the task classes ([TaskScheduler], 087's
// SchedulerTaskTypesProvider) of the task assemblies of its settings, each made by a container of the platform's modules
// with the node's settings, the node and the database of the settings, and reads the run's result. A task that brings no
// settings of its own (TaskSchedulerServiceSettings) runs on the service's own database, the setting ConnectionString (PostgreSQL).
using Allabex.Core.Data;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.ModelRegistrations;
using Allabex.Core.Registrations.AutofacModules;
using Allabex.TaskSchedulerService.Common.Tasks;
using Autofac;
using Autofac.Features.ResolveAnything;
using Microsoft.Extensions.Options;

namespace TaskSchedulerServiceStub;

public sealed class TaskRunner
{
    private readonly IContainer m_container;
    private readonly Dictionary<string, Type> m_types;
    private readonly Allabex.DbClient.ConnectionSettings m_connection;

    public TaskRunner(string[] taskAssemblies, Allabex.Core.IAppEnvironment environment, IConfiguration configuration)
    {
        // the task classes of the assemblies named, not those of other assemblies of the process
        var files = (taskAssemblies ?? []).Select(file => Path.GetFullPath(file, AppDomain.CurrentDomain.BaseDirectory)).ToHashSet();
        m_types = new SchedulerTaskTypesProvider(taskAssemblies).TaskTypes.Where(pair => files.Contains(pair.Value.Assembly.Location)).ToDictionary();
        m_connection = configuration["ConnectionString"] is { } connectionString ? new Allabex.DbClient.NpgsqlDbAccess().BuildConnectionSettings(connectionString) : null;
        var builder = new ContainerBuilder();
        builder.RegisterModule(new ServiceLayerModule(environment, configuration));
        builder.RegisterModule(new ModelModule(environment));
        builder.RegisterType<Allabex.Services.Common.SslPolicy.ServerCertificateValidator>().As<Allabex.Services.Common.SslPolicy.IServerCertificateValidator>();
        builder.RegisterType<Allabex.Core.DomainModels.Storage.ModelDepot>().As<Allabex.Core.DomainModels.Storage.IModelDepot>();
        builder.RegisterGeneric(typeof(OptionsWrapper<>)).As(typeof(IOptions<>));
        // the documents storage of the upload service, by its kind (Svod's SvodImagesLoaderInitializer)
        builder.RegisterType<Allabex.Images.FileLoader.FileLoaderService>().Keyed<Allabex.Images.FileLoader.IFileLoader>(Allabex.Images.FileLoader.StorageTypes.Service);
        // the jobs' helpers (data proxies, option loaders, mailers, task sets) are made as they are asked for
        builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());
        m_container = builder.Build();
    }

    /// <summary>Codes of the tasks the service holds.</summary>
    public IEnumerable<string> TaskIds => m_types.Keys;

    /// <summary>
    /// Runs the task of the node: its result (failed, with the error's message, when the job throws) and text.
    /// </summary>
    public async Task<(TaskResultType Result, string Text)> RunAsync(TaskNodeData node, CancellationToken cancellationToken)
    {
        try
        {
            if (node.TaskID == null || !m_types.TryGetValue(node.TaskID, out var type))
                return (TaskResultType.PerformedFails, $"Задача {node.TaskID} не найдена");
            // the dependencies of a task (SchedulerTaskDeps<TSettings> or a record derived from it) are made for the run
            var depsType = type.GetConstructors().SelectMany(c => c.GetParameters()).Select(p => p.ParameterType).First(IsDeps);
            var settingsType = depsType.GetGenericArguments()[0];
            var settings = settingsType == typeof(Allabex.TaskSchedulerService.Common.TaskSchedulerServiceSettings)
                ? new Allabex.TaskSchedulerService.Common.TaskSchedulerServiceSettings { ConnectionSettings = m_connection }
                : settingsType.IsInstanceOfType(node.TaskSettings) ? node.TaskSettings : null;
            var state = new TaskState();
            var dataSource = DataSourceOf(settings);
            var deps = Activator.CreateInstance(depsType, settings, node, dataSource, state);
            // the main database of Svod's jobs is the run's
            await using var scope = m_container.BeginLifetimeScope(b => b.RegisterInstance<Allabex.Svod.DomainModels.ISvodDataSourceProvider>(new MainDataSource(dataSource)));
            var task = scope.Resolve(type, new TypedParameter(depsType, deps));
            await ((Task)type.GetMethod(nameof(SchedulerTask<object>.RunAsync), [typeof(CancellationToken)])!.Invoke(task, [cancellationToken])!).ConfigureAwait(false);
            return state.ResultType == TaskResultType.Error
                ? (TaskResultType.PerformedFails, state.ResultText)
                : (TaskResultType.PerformedSuccess, state.ResultText ?? "Выполнено успешно");
        }
        catch (Exception e)
        {
            // an error of the job's constructor or of its run's first step comes wrapped
            while (e is System.Reflection.TargetInvocationException or Autofac.Core.DependencyResolutionException && e.InnerException != null)
                e = e.InnerException;
            return (TaskResultType.PerformedFails, e.Message);
        }
    }

    private sealed class MainDataSource(DataSource dataSource) : Allabex.Svod.DomainModels.ISvodDataSourceProvider
    {
        public Task<DataSource> GetMainDataSourceAsync(CancellationToken cancellationToken = default) => Task.FromResult(dataSource);
    }

    private static bool IsDeps(Type type)
    {
        for (; type != null; type = type.BaseType)
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(SchedulerTaskDeps<>))
                return true;
        return false;
    }

    /// <summary>
    /// The database of the settings, signed in with their password (as the jobs that connect by their settings do).
    /// </summary>
    private static DataSource DataSourceOf(object settings)
    {
        if (settings is not IDataSourceTaskSettings { ConnectionSettings: { } connection } dataSourceSettings || connection.DataSourceType == Allabex.DbClient.DataSourceTypes.None)
            return null;
        var dataSource = new DataSource((Allabex.DbClient.ConnectionSettings)connection.Clone());
        dataSource.Connection.Password = dataSourceSettings.DecryptedPassword ?? connection.Password;
        return dataSource;
    }

    /// <summary>
    /// When the trigger next falls due after <paramref name="from"/> (a task never run counts its interval from <paramref name="started"/>).
    /// </summary>
    public static DateTime NextTime(object trigger, TaskNodeData node, DateTime from, DateTime started) => trigger switch
    {
        ScheduledTrigger scheduled => (scheduled.SerializableSettings?.EnclosedObject as ScheduledTriggerSettings)?.Schedule?.NextAppointTime(from) ?? DateTime.MaxValue,
        IntervalTrigger { Settings.Interval: > 0 } interval => (node.LastTime == default ? started : node.LastTime).AddSeconds(interval.Settings.Interval),
        _ => DateTime.MaxValue
    };
}
