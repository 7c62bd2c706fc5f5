/*
 * Adds this module's service mappings to an Autofac container builder: the constructor keeps the
 * builder, and Init runs the overridable Register step. Init has to be called before the container
 * is built, or the mappings are never added.
 */
using Autofac;
using Allabex.WebNext.FileArchive.Services;

namespace Allabex.WebNext.FileArchive
{
    public class FileArchiveModuleRegistrations
    {
        private readonly ContainerBuilder m_containerBuilder;

        public FileArchiveModuleRegistrations(ContainerBuilder containerBuilder)
        {
            m_containerBuilder = containerBuilder;
        }

        public void Init()
        {
            Register();
        }

        protected virtual void Register()
        {
            // InstancePerLifetimeScope makes every resolve of the interface within one Autofac
            // lifetime scope return the same instance.
            m_containerBuilder.RegisterType<VoucherService>()
                .As<IVoucherService>()
                .InstancePerLifetimeScope();

            m_containerBuilder.RegisterType<FileArchiveService>()
                .As<IFileArchiveService>()
                .InstancePerLifetimeScope();
        }
    }
}
