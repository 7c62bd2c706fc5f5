/*
 * Proxy-store response that returns a list of mail messages, or ErrorInfo on failure.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{    
    using Allabex.MailService.Common;
    using Allabex.WebNext.Core;
    using System.Collections.Generic;

    public class MessagesProxyResponseDto : ProxyStoreResponse<List<MailData>, ErrorInfo, MessagesProxyResponseDto> { }
}
