/*
 * Reply to a tree load: success, error details and dynamically typed rows.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.Core.List
{
    public class DocumentTreeLoadResultDto
    {
        public bool success { get; set; }
        public ErrorInfo errorInfo { get; set; }
        public List<dynamic> rows { get; set; }
    }
}
