using Allabex.IdentityModel.Configuration;

namespace Allabex.Webservice.Client;

/// <summary>
/// What the application service says of itself: its platform version (null when it cannot serve
/// this client), whether it talks JSON, and how its users sign in.
/// </summary>
public class ServiceInfo
{
    public string PlatformVersion { get; set; }

    public bool UseJson { get; set; }

    public AuthenticationMethod AuthenticationMethod { get; set; }
}
