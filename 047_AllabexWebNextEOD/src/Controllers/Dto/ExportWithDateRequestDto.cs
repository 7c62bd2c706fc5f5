using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.EOD;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD;
using Allabex.Core.DomainObjects.Report;
using System;
using System.Collections.Generic;
using static System.Net.Mime.MediaTypeNames;

namespace Allabex.WebNext.EOD.Controllers.Dto
{
    /// <summary>
    /// Export request that also carries the snapshot date and bank accounts keyed by bank code; an
    /// omitted date stays default(DateTime), since it is not nullable.
    /// </summary>
    public class ExportWithDateRequestDto : ExportRequestDto
    {
        // Массив банковских счетов. Ключ - код банка, значение - массив счетов
        public Dictionary<string, List<object>> corrs { get; set; }

        // Дата взятия среза
        public DateTime date { get; set; }


    }
}
