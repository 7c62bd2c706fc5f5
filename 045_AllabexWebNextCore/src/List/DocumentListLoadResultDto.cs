/*
 * Reply to a list load: a success flag, error details, summary values, the total count, and rows
 * as dictionaries mapping column names to values.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.Core.List
{
    public class DocumentListLoadResultDto
    {
        public bool success { get; set; }
        public ErrorInfo errorInfo { get; set; }
        public Dictionary<string, object> summaryData { get; set; }
        public long total { get; set; }
        public List<Dictionary<string,object>> rows { get; set; }
    }
}
