/*
 * Follows the same pattern as VariousDbDto but with a System.Data DataTable as the payload. It
 * again passes its own type as the last generic argument and declares no members.
 */
using Allabex.WebNext.Reports;using Allabex.WebNext.Core;using System.Collections.Generic;using System.Data;using System.Linq;using System.Text;using System.Threading.Tasks;using System;                                                                                                                                       namespace Allabex.WebNext.Core.Dto
{
    public class VariousDbVariantsDto : ProxyStoreResponse<DataTable, ErrorInfo, VariousDbVariantsDto>
    {
    }
}
