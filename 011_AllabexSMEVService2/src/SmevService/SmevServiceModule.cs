/*
 * An Autofac module that registers types in Load, and wires static helpers only in a build
 * callback, so DbConnectionHelper and WorkersManager are unset until the container is built.
 * Workers are created through the WorkerFactory delegate, which resolves a worker by its type and
 * passes the run context as a typed parameter.
 */
using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.Configuration;
using Allabex.SMEV.Service2.SmevWorkers;
using Allabex.SMEV.Service2.SmevWorkers.MaintenanceService;
using Allabex.SMEV.Service2.SmevWorkers.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager;
using Allabex.SMEV.Utils;
using Autofac;

namespace Allabex.SMEV.Service2.SmevService
{
    /// <summary>
    /// Регистрации сервиса: форматы сообщений, рабочие процессы и их зависимости, сессионные логгеры,
    /// фабрика рабочих процессов, исполнитель обработки входящих сообщений. После построения
    /// контейнера настраивает DbConnectionHelper (подключения из настроек сервиса) и WorkersManager
    /// (фабрика рабочих процессов).
    /// </summary>
    public class SmevServiceModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterModule<XmlFormatModule>();

            // Each call of the factory makes a new SessionLogger for the given log and temp paths,
            // so no logger is shared between sessions.
            builder.Register<SessionLoggerFactory>(c => (logStorePath, tempStorePath) => new SessionLogger(logStorePath, tempStorePath));

            // These are registered with no lifetime, so Autofac's default applies and each resolve
            // gets a new instance.
            builder.RegisterType<WorkerDeps>();
            builder.RegisterType<DbWorkerDeps>();
            builder.RegisterType<Smev3WorkerDeps>();
            builder.RegisterType<GetSmev3WorkerDeps>();
            builder.RegisterType<InputMessageProcessingWorkerDeps>();

            builder.RegisterType<SendRequestWorker>();
            builder.RegisterType<GetResponseWorker>();
            builder.RegisterType<GetRequestWorker>();
            builder.RegisterType<SendResponseWorker>();
            builder.RegisterType<GetStatusWorker>();
            builder.RegisterType<InputMessageProcessingWorker>();
            builder.RegisterType<TerminateWorker>();

            // Рабочий процесс создается на каждый запуск, с контекстом, переданным по его типу.
            builder.Register<WorkerFactory>(c =>
            {
                // The c passed in is valid only during this lambda, so a lasting IComponentContext
                // is resolved here for later calls of the factory.
                var context = c.Resolve<IComponentContext>();
                // The context is matched by its runtime type, so a worker constructor needs a
                // parameter of exactly that type; the cast throws if the type resolved is not an
                // IWorker.
                return (workerType, workerContext) =>
                    (IWorker)context.Resolve(workerType, new TypedParameter(workerContext.GetType(), workerContext));
            }).SingleInstance();

            builder.RegisterType<InputMessageProcessingRunner>();

            builder.RegisterBuildCallback(scope =>
            {
                // The settings are passed as a delegate, so they are resolved when it is called,
                // not here.
                DbConnectionHelper.Init(
                    scope.Resolve<DbAccessProvider>(),
                    () => scope.Resolve<SmevServiceSettings>().DbConnectionSettings);
                WorkersManager.SetDeps(scope.Resolve<WorkerFactory>());
            });
        }
    }
}
