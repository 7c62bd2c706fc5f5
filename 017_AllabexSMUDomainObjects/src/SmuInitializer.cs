/*
 * Autofac module that registers its own type; Start then hands the built scope's Resolve method to
 * DiHelper.
 */
using Autofac;

namespace Allabex.SMU.DomainObjects
{
    using global::Allabex.SMU.Utils;

    public class SmuInitializer : Module
    {
        protected override void Load(ContainerBuilder builder)
            => builder.RegisterType<SmuInitializer>();

        /// <summary>
        /// Takes a built lifetime scope, so it can only run after the container is built.
        /// </summary>
        public void Start(ILifetimeScope container)
            => DiHelper.RegisterResolve(container.Resolve);
    }
}
