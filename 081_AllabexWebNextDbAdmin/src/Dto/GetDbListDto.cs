/*
 * Database list response: a proxy-store response holding list items that each carry only a name,
 * with ErrorInfo for errors.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using Allabex.WebNext.Core;
    using System.Collections.Generic;

    public class DbListItem
    {
        public string name { get; set; }        
    }

    public class GetDbListDto : ProxyStoreResponse<List<DbListItem>, ErrorInfo, GetDbListDto>
    { }
}
