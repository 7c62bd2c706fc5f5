using System;
using Allabex.Core.DomainControllers.Abstract;
using Autofac;
using Autofac.Features.ResolveAnything;
using Microsoft.Extensions.Configuration;

namespace Allabex.Core.MvpRegistrations
{
    /// <summary>
    /// The presenter layer (MVP) on the container: every presenter class (one with a
    /// <see cref="KnownModelTypeAttribute"/>) is made by the container when asked for, and the
    /// configuration is given to those that take it.
    /// </summary>
    public class MvpLayerModule : Module
    {
        private readonly IConfiguration m_configuration;

        public MvpLayerModule(IConfiguration configuration)
        {
            m_configuration = configuration;
        }

        protected override void Load(ContainerBuilder builder)
        {
            if (m_configuration != null)
                builder.RegisterInstance(m_configuration).As<IConfiguration>().IfNotRegistered(typeof(IConfiguration));

            builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource(type => Attribute.IsDefined(type, typeof(KnownModelTypeAttribute), true)));
        }
    }
}
