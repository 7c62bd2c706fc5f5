/*
 * Holds a list of database objects, both in a plain wrapper and in a proxy-store response that
 * uses ErrorInfo for errors.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using System.Collections.Generic;
    using Allabex.DbAdmin.DomainObjects;
    using Allabex.WebNext.Core;

    public class DbObjectsDto
    {
        public List<DbObject> dbObjects;
    }

    public class DbObjectDetailsProxyStoreResponseDto : ProxyStoreResponse<List<DbObject>, ErrorInfo, DbObjectDetailsProxyStoreResponseDto>
    { }
}
