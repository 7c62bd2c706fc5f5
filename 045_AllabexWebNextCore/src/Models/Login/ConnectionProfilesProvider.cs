using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.Core.Models.Login;

/// <summary>
/// The profiles of the section "ConnectionProfiles" (a name with its data source), the ones the password
/// sign-in signs in to (<see cref="Managers.AuthProviderModule"/>).
/// </summary>
public class ConnectionProfilesProvider : IConnectionProfilesProvider
{
    private readonly IConfiguration m_configuration;

    public ConnectionProfilesProvider(IConfiguration configuration)
    {
        m_configuration = configuration;
    }

    public IEnumerable<string> GetProfiles() => m_configuration.GetSection("ConnectionProfiles").GetChildren().Select(profile => profile.Key).ToList();
}
