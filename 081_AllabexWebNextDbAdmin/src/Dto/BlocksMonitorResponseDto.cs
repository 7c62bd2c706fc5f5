/*
 * Response type for blocks-monitor results; it closes the generic table-response base over itself
 * and adds no members.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using Allabex.WebNext.Core;
    using Data = System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>;

    public class BlocksMonitorResponseDto : ProxyStoreDataTableResponse<BlocksMonitorResponseDto>
    { }
}
