/*
 * Carries the result of a service batch export: the signing settings, the HTML summary to show and
 * the saved file arguments.
 */
namespace Allabex.WebNext.Budget;

using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.WebNext.Models.RemoteCall.Budget.DomainObjects;
using System.Collections.Generic;

public class BatchReportOutcomeDto
{
    public PrimarySignParamsDto SignParams { get; set; }

    public HtmlResult HtmlResult { get; set; }

    public List<PrimaryServiceReportArguments> FileInfo { get; set; }
}
