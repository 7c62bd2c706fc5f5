/*
 * Result of a batch report: signing parameters, an HTML result and the service report arguments
 * for each file.
 */
namespace Allabex.WebNext.Reports.Dto;

using Allabex.Core.DomainObjects;
using System.Collections.Generic;

public class BatchReportOutcomeDto {
	public PrimarySignParamsDto SignParams { get; set; }

	public HtmlResult HtmlResult { get; set; }

	public List<PrimaryServiceReportArguments> FileInfo { get; set; }
}
