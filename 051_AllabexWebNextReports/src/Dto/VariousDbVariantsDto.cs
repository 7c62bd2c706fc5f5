/*
 * Response type that closes ProxyStoreResponse over a DataTable and ErrorInformation, adding no
 * members.
 */
using System.Data;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Error;

namespace Allabex.WebNext.Reports.Dto
{
    public class VariousDbVariantsDto : ProxyStoreResponse<DataTable, ErrorInformation, VariousDbVariantsDto>
    {
    }
}
