using System.Reflection;

namespace Allabex.WCF.UploadService.Client;

/// <summary>
/// The User-Agent the application's clients of the services send: the name and version of the
/// application (its entry assembly) as "name/version".
/// </summary>
public class UserAgentProvider
{
    public string UserAgent { get; } = Make();

    private static string Make()
    {
        var entry = Assembly.GetEntryAssembly()?.GetName();
        return entry == null ? "Allabex" : entry.Name + "/" + entry.Version;
    }
}
