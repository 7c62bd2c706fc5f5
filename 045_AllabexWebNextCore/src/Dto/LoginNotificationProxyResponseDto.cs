using System.Collections.Generic;
using Allabex.WebNext.Core.Models.Login;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// Proxy store response carrying the notifications shown at sign-in.
    /// </summary>
    public class LoginNotificationProxyResponseDto : ProxyStoreResponse<List<LoginNotification>, string, LoginNotificationProxyResponseDto> { }
}
