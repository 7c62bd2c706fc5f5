using System;
using System.Linq;
using Autofac;
using Allabex.Core.Data.Client;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.IdentityModel;
using Allabex.WebNext.Core.Models.Login;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.Core.Managers;

/// <summary>
/// Sign-in managers by name: a project registers its own <see cref="ILoginManager"/> under its name,
/// and the factory gives it, or the core <see cref="LoginManager"/> when the name has none.
/// The sign-in by password (<see cref="DbmsAuthManager"/>) is the default <see cref="IAuthManager"/>, and the
/// connection profiles it signs in to are the settings of the "ConnectionProfiles" section: a name
/// with its data source ("DataSourceType=PostgreSql;Host=...;Database=..."); an empty profile name is
/// the first of them, an unknown one gives null.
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
        builder.RegisterType<DbmsAuthManager>().As<IAuthManager>().As<IBaseAuthManager>().InstancePerLifetimeScope().PreserveExistingDefaults();
    }
}
