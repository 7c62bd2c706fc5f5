using System.Collections.Generic;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// Proxy store response carrying the settings of the application's configuration.
    /// </summary>
    public class AppConfigProxyResponseDto : ProxyStoreResponse<IEnumerable<IConfigurationSection>, string, AppConfigProxyResponseDto> { }
}
