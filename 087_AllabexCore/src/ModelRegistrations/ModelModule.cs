using Allabex.Core.DomainModels.Abstract;
using Autofac;
using Autofac.Features.ResolveAnything;
using Microsoft.Extensions.Configuration;

namespace Allabex.Core.ModelRegistrations
{
    /// <summary>
    /// The platform's models: model providers, the dependencies of models, and every model class
    /// (a <see cref="BaseModel"/>), made by the container when asked for; the SQL trace's recorder of the commands, which
    /// the trace models take.
    /// </summary>
    public class ModelModule : Module
    {
        private readonly IAppEnvironment m_appEnvironment;
        private readonly IConfiguration m_configuration;

        public ModelModule(IAppEnvironment appEnvironment)
        {
            m_appEnvironment = appEnvironment;
        }

        public ModelModule(IConfiguration configuration)
        {
            m_configuration = configuration;
        }

        protected override void Load(ContainerBuilder builder)
        {
            if (m_appEnvironment != null)
                builder.RegisterInstance(m_appEnvironment).As<IAppEnvironment>().IfNotRegistered(typeof(IAppEnvironment));
            if (m_configuration != null)
                builder.RegisterInstance(m_configuration).As<IConfiguration>().IfNotRegistered(typeof(IConfiguration));

            builder.RegisterGeneric(typeof(ModelProvider<>));
            builder.RegisterType<BaseModelDeps>();
            builder.RegisterType<Allabex.Core.SqlTrace.QueryResultSniffer>().As<Allabex.Core.SqlTrace.IQueryResultSniffer>().SingleInstance()
                .IfNotRegistered(typeof(Allabex.Core.SqlTrace.IQueryResultSniffer));
            builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource(type => typeof(BaseModel).IsAssignableFrom(type)));
        }
    }
}
