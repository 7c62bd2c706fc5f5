/*
 * Settings holder for the connector: service address, timeout, security key, an API switch and
 * authorization data, with SECTION holding the name "Poib".
 */
using Allabex.Poib.Connector.Authentication;

namespace Allabex.Poib.Connector.Configuration;

public class PoibOptions
{
    public const string SECTION = "Poib";

    public string AuthId { get; set; }

    public string BaseAddress { get; set; }

    public int Timeout { get; set; }

    public string SecurityKey { get; set; }

    public bool ApiEnabled { get; set; }

    public PoibAuthorizationData Authorization { get; set; }
}
