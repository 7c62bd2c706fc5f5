using System.Collections.Generic;
using Allabex.WebNext.Core.Models.Login;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// Proxy store response carrying the news shown at sign-in.
    /// </summary>
    public class LoginNewsProxyResponseDto : ProxyStoreResponse<List<LoginNews>, string, LoginNewsProxyResponseDto> { }
}
