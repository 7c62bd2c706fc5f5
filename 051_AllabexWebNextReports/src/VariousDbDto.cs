/*
 * Response type that closes ProxyStoreResponse over a list of VariousDbItem, ErrorInfo and itself
 * as the third type argument, and declares no members of its own.
 */
using Allabex.Reports.DomainObjects;
using Allabex.WebNext.Reports;using Allabex.WebNext.Core;using System.Collections.Generic;using System.Data;using System.Linq;using System.Text;using System.Threading.Tasks;using System;                                                                                                                                       namespace Allabex.WebNext.Core.Dto
{
    public class VariousDbDto : ProxyStoreResponse<List<VariousDbItem>, ErrorInfo, VariousDbDto>
    {
    }
}
