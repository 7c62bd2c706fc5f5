/*
 * Registers the platform's core services with Autofac, most of them only if no earlier module has
 * already registered them. Environment, configuration, the database access provider and the locale
 * manager are single shared objects. The adapter context, proxies and adapters get a new instance
 * on each resolve. The adapter context reads the static application context when it is resolved.
 * The build callback sets that static once the container exists, so adapter contexts resolved
 * before then get a null data source.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Core.Localization;
using Allabex.DbClient;
using Allabex.DbClient.Interfaces;
using Autofac;
using Microsoft.Extensions.Configuration;

namespace Allabex.Core.Registrations.AutofacModules
{
    /// <summary>
    /// The platform's service layer: database access, the adapter context (on the application's
    /// main data source), adapter proxies and the platform adapters, the locale. When the
    /// container is built, the registered application context becomes
    /// <see cref="ApplicationContext.Current"/>.
    /// </summary>
    public class ServiceLayerModule : Module
    {
        private readonly IAppEnvironment m_appEnvironment;
        private readonly IConfiguration m_configuration;

        public ServiceLayerModule(IAppEnvironment appEnvironment, IConfiguration configuration)
        {
            m_appEnvironment = appEnvironment;
            m_configuration = configuration;
        }

        protected override void Load(ContainerBuilder builder)
        {
            // With IfNotRegistered, an earlier registration of these interfaces wins, and the
            // constructor's instance is only a fallback.
            builder.RegisterInstance(m_appEnvironment).As<IAppEnvironment>().IfNotRegistered(typeof(IAppEnvironment));
            builder.RegisterInstance(m_configuration).As<IConfiguration>().IfNotRegistered(typeof(IConfiguration));

            builder.RegisterType<DbAccessProvider>().SingleInstance().IfNotRegistered(typeof(DbAccessProvider));
            builder.RegisterType<LocaleManager>().As<ILocaleManager>().SingleInstance().IfNotRegistered(typeof(ILocaleManager));

            // ApplicationContext.Current is read at each resolve, not at registration. No lifetime
            // is set, so every resolve builds a fresh context that shares the single
            // DbAccessProvider.
            builder.Register<IAdapterContext>(c => new AdapterContext(ApplicationContext.Current?.MainDataSource, c.Resolve<DbAccessProvider>()));
            // An IProxy<T> request of any T resolves to AdapterProxy<T>.
            builder.RegisterGeneric(typeof(AdapterProxy<>)).As(typeof(IProxy<>));

            builder.RegisterType<SettingsAdapter>();
            builder.RegisterType<ObjSettingsAdapter>();
            builder.RegisterType<HtmlReportAdapter>();
            builder.RegisterType<BaseDataAdapter>();

            builder.RegisterBuildCallback(scope =>
            {
                // TryResolve leaves Current unchanged when the container has no ApplicationContext
                // registration, instead of throwing.
                if (scope.TryResolve<ApplicationContext>(out var context))
                    ApplicationContext.Current = context;
            });
        }
    }
}
