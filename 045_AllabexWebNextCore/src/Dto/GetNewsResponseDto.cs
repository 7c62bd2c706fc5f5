/*
 * News response: a ProxyStoreResponse that holds a List of EventsModel together with ErrorInfo.
 */
using Allabex.NewsService.Common.Models;
using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto
{
    public class GetNewsResponseDto : ProxyStoreResponse<List<EventsModel>, ErrorInfo, GetNewsResponseDto> { }
}
