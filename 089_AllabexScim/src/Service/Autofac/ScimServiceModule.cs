using Allabex.Scim.Common.Configuration;
using Allabex.Scim.Services;
using Allabex.Scim.Tracing;
using Autofac;
using Microsoft.Extensions.Configuration;

namespace Allabex.Scim.Service.Autofac;

/// <summary>
/// Registers the SCIM settings (section "Scim"; Allow off when it is missing), the adapter and the
/// users, groups and application services, traced when the settings ask for it.
/// </summary>
public class ScimServiceModule : Module
{
    private readonly IConfiguration m_configuration;

    public ScimServiceModule(IConfiguration configuration)
    {
        m_configuration = configuration;
    }

    protected override void Load(ContainerBuilder builder)
    {
        var scimSettings = m_configuration.GetSection("Scim").Get<ScimSettings>() ?? new ScimSettings { Allow = false };
        builder.RegisterInstance(scimSettings).AsSelf();

        builder.RegisterType<ScimAdapter>().AsSelf();
        builder.RegisterType<GroupsService>().As<IGroupsService>();
        builder.RegisterType<UsersService>().As<IUsersService>();
        builder.RegisterType<ApplService>().As<IApplService>();

        if (scimSettings.Traced)
        {
            builder.RegisterDecorator<TracedUsersService, IUsersService>();
            builder.RegisterDecorator<TracedGroupsService, IGroupsService>();
        }
    }
}
