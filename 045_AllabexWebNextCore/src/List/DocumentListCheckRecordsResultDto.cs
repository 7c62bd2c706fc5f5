/*
 * Carries a check-records reply: the marker type, the server-side checked state, the column order,
 * and the checked and overall summaries.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.Core.List
{
    public class DocumentListCheckRecordsResultDto
    {
        public string markerType;
        public object checkedOnServer;
        public string columnCheckedOrder;
        /// <summary>
        /// Both summary dictionaries start null and stay null unless they are filled.
        /// </summary>
        public Dictionary<string, object> summaryDataChecked = null;
        public Dictionary<string, object> summaryDataCheckedAll = null;
    }
}
