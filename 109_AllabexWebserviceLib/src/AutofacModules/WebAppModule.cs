using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Allabex.DbClient.Interfaces;
using Allabex.MQ.Core;
using Allabex.Webservice.Client.LongCommands;
using Autofac;
using Autofac.Features.ResolveAnything;
using Microsoft.Extensions.Configuration;

namespace Allabex.Webservice.Lib.AutofacModules;

/// <summary>
/// The domain layer of a web application, run in the web server's process: database access, the
/// adapter context (with no data source of its own: the adapters of a web application work on the
/// command arguments of each call, made from the request's session), adapter proxies, the domain
/// proxy, the queue broker, the handlers of long commands and the adapters.
/// </summary>
public class WebAppModule : Module
{
    private readonly IConfiguration m_configuration;

    public WebAppModule(IConfiguration configuration)
    {
        m_configuration = configuration;
    }

    protected override void Load(ContainerBuilder builder)
    {
        if (m_configuration != null)
            builder.RegisterInstance(m_configuration).As<IConfiguration>().IfNotRegistered(typeof(IConfiguration));

        builder.RegisterType<DbAccessProvider>().SingleInstance().IfNotRegistered(typeof(DbAccessProvider));
        builder.Register<IAdapterContext>(c => new AdapterContext(null, c.Resolve<DbAccessProvider>()));
        builder.RegisterGeneric(typeof(AdapterProxy<>)).As(typeof(IProxy<>));
        builder.RegisterType<DomainProxy>().As<IDomainProxy>().SingleInstance();
        builder.RegisterType<Broker>().SingleInstance();
        builder.Register<Func<Type, LongCommandHandler>>(c =>
        {
            var context = c.Resolve<IComponentContext>();
            return type => (LongCommandHandler)(context.ResolveOptional(type) ?? Activator.CreateInstance(type));
        });

        // Any other adapter is made by the container when asked for.
        builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource(type => typeof(IAdapter).IsAssignableFrom(type)));

        builder.RegisterType<SettingsAdapter>();
        builder.RegisterType<ObjSettingsAdapter>();
        builder.RegisterType<HtmlReportAdapter>();
        builder.RegisterType<UserInfoAdapter>();
        // the internal mail (045 MailManager)
        builder.RegisterType<Allabex.Core.DomainObjects.Adapters.MailManager.MailGroupAdapter>();
        builder.RegisterType<Allabex.Core.DomainObjects.Adapters.MailManager.MailListAdapter>();
        builder.RegisterType<Allabex.Core.DomainObjects.Adapters.MailManager.MailEditAdapter>();
        builder.RegisterType<Allabex.Core.DomainObjects.Adapters.MailManager.MailDbInfoAdapter>();
    }
}
