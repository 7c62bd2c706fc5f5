namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// Proxy store response of the control panel's sign-in: the flag and, on refusal, its message.
    /// </summary>
    public class LoginCPanelProxyResponseDto : ProxyStoreResponse<string, LoginCPanelProxyResponseDto> { }
}
