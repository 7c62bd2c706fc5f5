/*
 * Carries report control settings together with a cache key string.
 */
using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Используется в ReportController
    /// </summary>
    public class ReportOutcomeRequestDto
    {
        public Report.ReportControls reportControls;

        public string cacheKey;
    }
}
