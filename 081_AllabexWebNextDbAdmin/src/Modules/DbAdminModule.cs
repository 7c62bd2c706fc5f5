/*
 * An Autofac module that registers the database-admin models, their data-source storage and a log
 * adapter. Each one resolves as its own concrete type, with one instance per lifetime scope.
 */
using Autofac;
using Allabex.WebNext.DbAdmin.Models;
using Allabex.DbAdmin.DomainObjects.Adapters;

namespace Allabex.WebNext.DbAdmin.Modules
{
    public class DbAdminModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Because the storage is scoped, every inner model resolved in the same scope that
            // takes it, such as BlocksMonitorInnerModel, receives the same storage instance.
            builder.RegisterType<SqlAdminDataSourceStorage>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<DbListInnerModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<BlocksMonitorInnerModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<DbMailProfileInnerModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<DbObjectsInnerModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<DbProcessListInnerModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<DownloadFileModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<RestoreDatabaseInnerModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<ServerErrorLogInnerModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<SqlAdminMailListInnerModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<SqlQueryManagerInnerModel>().AsSelf().InstancePerLifetimeScope();

            // Registered with AsSelf only, so callers must ask for this concrete type rather than
            // any interface it implements.
            builder.RegisterType<ServerErrorLogAdapter2>().AsSelf().InstancePerLifetimeScope();
        }
    }
}
