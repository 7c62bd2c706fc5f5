/*
 * Response type that closes ProxyStoreResponse over a list of database items and ErrorInformation,
 * adding no members.
 */
using System.Collections.Generic;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Error;
using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Reports.Dto
{
    public class VariousDbDto : ProxyStoreResponse<List<VariousDbItem>, ErrorInformation, VariousDbDto>
    {
    }
}
