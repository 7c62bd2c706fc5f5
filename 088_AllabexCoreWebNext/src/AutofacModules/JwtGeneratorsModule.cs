using Allabex.Core.WebNext.Jwt;
using Allabex.IdentityModel;
using Allabex.IdentityModel.Jwt;
using Autofac;
using Microsoft.Extensions.Configuration;

namespace Allabex.Core.WebNext.AutofacModules;

/// <summary>
/// The generator of the application's access tokens for database logins, when the configuration
/// gives its signing key ("Jwt:Key"; "Jwt:Issuer", "Jwt:LifetimeMinutes", 60 by default).
/// </summary>
public class JwtGeneratorsModule : Module
{
    private readonly IConfiguration m_configuration;

    public JwtGeneratorsModule(IConfiguration configuration)
    {
        m_configuration = configuration;
    }

    protected override void Load(ContainerBuilder builder)
    {
        var key = m_configuration["Jwt:Key"];
        if (string.IsNullOrEmpty(key))
            return;

        var generator = new SignedDbmsJwtGenerator(key, m_configuration["Jwt:Issuer"] ?? "allabex",
            TimeSpan.FromMinutes(m_configuration.GetValue("Jwt:LifetimeMinutes", 60)));
        builder.RegisterInstance(generator).As<IDbmsJwtGenerator>().As<IDelegationTokenGenerator>().SingleInstance();
    }
}
