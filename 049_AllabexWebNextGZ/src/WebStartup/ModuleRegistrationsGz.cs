/*
 * Adds the GZ schema-provider and document-provider Autofac modules to a container builder.
 * Callers run Init, which calls the virtual Register. A subclass can override Register to change
 * which modules get loaded.
 */
using Autofac;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.GZ.WebStartup
{
    public class ModuleRegistrationsGz
    {
        private readonly IConfiguration m_configuration;
        private readonly ContainerBuilder m_containerBuilder;

        public ModuleRegistrationsGz(IConfiguration configuration, ContainerBuilder containerBuilder)
        {
            m_configuration = configuration;
            m_containerBuilder = containerBuilder;
        }


        /// <summary>
        /// Init is the public entry; without it nothing is registered on the builder.
        /// </summary>
        public void Init()
        {
            Register();
        }

        /// <summary>
        /// Overrides that want these modules as well must call base.Register.
        /// </summary>
        protected virtual void Register()
        {
            // Модули предоставляющие поставщиков документов
            m_containerBuilder.RegisterModule(
                new ServiceModuleRegistration.SchemaProviderGzModule()
            );

            // Модули предоставляющие обработчики документов
            m_containerBuilder.RegisterModule(
                new ServiceModuleRegistration.DocumentProviderGzModule()
            );
        }
    }
}
