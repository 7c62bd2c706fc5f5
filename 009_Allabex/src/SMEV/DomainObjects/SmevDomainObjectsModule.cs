using Autofac;
using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Adapters;
using Allabex.SMEV.DomainObjects.Adapters.Smev;
using Allabex.SMEV.DomainObjects.Data;

namespace Allabex.SMEV.DomainObjects
{
    /// <summary>
    /// Autofac registrations of the SMEV domain objects: the database client factory, the SMEV
    /// adapters and, unless the platform registered one, the database access provider. The
    /// platform adapters they use (settings, HTML report, sys data) and the adapter context come
    /// from the platform's registrations.
    /// </summary>
    public class SmevDomainObjectsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<DbAccessProvider>().SingleInstance().IfNotRegistered(typeof(DbAccessProvider));
            builder.RegisterType<KsDbClientFactory>().SingleInstance();
            builder.RegisterType<DbCommandAdapter>();
            builder.RegisterType<SmevSettingsAdapter>();
            builder.RegisterType<Smev3AdapterAdapter>();
            builder.RegisterType<TasksModuleAdapter>();
        }
    }
}
