/*
 * Describes a report by title and code, with its print columns and a summary flag.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
       public class TMLARequestDto
       {
              /// <summary>Наименование отчета</summary>
              public string title { get; set; }
              /// <summary>Код отчета</summary>
              public string code { get; set; }
              public List<PrintColumn> columns { get; set; }
              /// <summary>
              /// Nullable, so null means no value was given, which is distinct from false.
              /// </summary>
              public bool? isSummary { get; set; }
       }
}
