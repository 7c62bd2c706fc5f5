/*
 * Request for a list of other databases: a report variant identifier, a query code, and the
 * databases in which to search.
 */
using System.Collections.Generic;
using Allabex.Core.DomainObjects.Report;
using Allabex.Reports.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Reports.Dto.VariousDB
{
    public class VDBGetListRequestDto
    {
        public ReportVariantIdentifier identifier { get; set; }
        public string squeryCode { get; set; }

        /// <summary>
        /// Список баз для поиска "Прочих баз"
        /// </summary>
        public List<ReportObjectDataBase> outcomeDataBases { get; set; }
    }
}
