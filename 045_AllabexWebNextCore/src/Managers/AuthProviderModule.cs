using System;
using System.Linq;
using Autofac;
using Allabex.Core.Data.Client;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.IdentityModel;
using Allabex.IdentityModel.Configuration;
using Allabex.WebNext.Core.Models.Login;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace Allabex.WebNext.Core.Managers;

/// <summary>
/// Sign-in managers by name: a project registers its own <see cref="ILoginManager"/> under its name,
/// and the factory gives it, or the core <see cref="LoginManager"/> when the name has none.
/// The sign-in by password (<see cref="DbmsAuthManager"/>) is the default <see cref="IAuthManager"/>, and the
/// connection profiles it signs in to are the settings of the "ConnectionProfiles" section: a name
/// with its data source ("DataSourceType=PostgreSql;Host=...;Database=..."); an empty profile name is
/// the first of them, an unknown one gives null. With the authentication method AuthenticationService (section
/// "Authentication", which the managers take as their options) the user is signed in by the authentication service's
/// tokens, and <see cref="DefaultAuthManager"/> is the <see cref="IAuthManager"/> instead.
/// </summary>
public class AuthProviderModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<LoginManager>().Named<ILoginManager>("core").SingleInstance();

        builder.Register<Func<string, ILoginManager>>(c =>
        {
            var context = c.Resolve<IComponentContext>();
            return name => context.TryResolveNamed<ILoginManager>(name ?? "core", out var manager) ? manager : context.ResolveNamed<ILoginManager>("core");
        });

        builder.Register<Func<string, SqlClientSettings>>(c =>
        {
            var profiles = c.Resolve<IConfiguration>().GetSection("ConnectionProfiles");
            var dbAccessProvider = c.Resolve<DbAccessProvider>();
            return profile =>
            {
                var dataSource = string.IsNullOrEmpty(profile) ? profiles.GetChildren().FirstOrDefault()?.Value : profiles[profile];
                var values = DataProvider.ExtractValues(dataSource);
                return values == null ? null : new SqlClientSettings(dbAccessProvider.ResolveDbAccess(values.DataSourceType).BuildConnectionSettings(values.ConnectionString));
            };
        }).SingleInstance().PreserveExistingDefaults();
        builder.Register(c => Options.Create(c.Resolve<IConfiguration>().GetSection(AuthenticationOptions.NAME).Get<AuthenticationOptions>() ?? new AuthenticationOptions()))
            .As<IOptions<AuthenticationOptions>>().SingleInstance();
        builder.RegisterType<DbmsAuthManager>().AsSelf().InstancePerLifetimeScope();
        builder.RegisterType<DefaultAuthManager>().AsSelf().InstancePerLifetimeScope();
        builder.Register<IAuthManager>(c => c.Resolve<IOptions<AuthenticationOptions>>().Value.AuthenticationMethod == AuthenticationMethod.AuthenticationService
                ? c.Resolve<DefaultAuthManager>()
                : c.Resolve<DbmsAuthManager>())
            .As<IAuthManager>().As<IBaseAuthManager>().InstancePerLifetimeScope().PreserveExistingDefaults();
        builder.RegisterType<ConnectionProfilesProvider>().As<IConnectionProfilesProvider>().SingleInstance().PreserveExistingDefaults();
    }
}
