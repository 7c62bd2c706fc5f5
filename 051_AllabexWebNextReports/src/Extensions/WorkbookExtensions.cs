/*
 * Builds service report arguments for a workbook that is split into several files, and stores or
 * reads renderer settings in a workbook custom property. GetPrimaryServiceReportArguments reads
 * split info from the workbook, splits it into files and wraps them in one PrintResultData. It
 * then derives one argument set for each file that has a name. GetRendererParams and
 * SaveRendererParams form a JSON round trip through the custom property RazorViewRendererParams.
 */
namespace Allabex.WebNext.Reports.Extensions;

using Allabex.Core.DomainObjects;
using Allabex.Reports.DomainModels;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.SKCellConvert.Helpers;
using Allabex.WebNext.Reports.Services;
using MKS.Spreadsheet;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

public static class WorkbookExtensions {
	public static async Task<List<PrimaryServiceReportArguments>> GetPrimaryServiceReportArguments(this IWorkbook workbook, DirectoryInfo reportManagerDirectory, ReportEditModel reportEditModelMks) {
		var listArch = new List<PrimaryServiceReportArguments>();
		var cbcrDict = new Dictionary<string, Dictionary<string, object>>();
		var reportBaseParams = "";
		reportBaseParams = Helper.GetBookSplitInfo(workbook, reportBaseParams, cbcrDict);
		var arch = reportEditModelMks.GetReportBaseParams(reportBaseParams);
		// Returns null, not an empty list, when the base params have no document code.
		if (arch is null || string.IsNullOrEmpty(arch.DocumentCode)) {
			return null;
		}
		var files = await reportEditModelMks.SplitCbcrBookAsync(workbook, cbcrDict, arch.BookNote, reportManagerDirectory.FullName);
		foreach (var file in files) {
			// Files from a report with a ReportLink all get the fixed code FA_REPORT_FROM_BUDGET
			// instead of the document code.
			file.DocumentCode = !arch.ReportLink.HasValue ? arch.DocumentCode : "FA_REPORT_FROM_BUDGET";
			file.DocumentName = arch.DocumentName;
		}
		var resData = new PrintResultData {
			InputParams = new ReportTaskParameters {
				DocumentLink = arch.DocumentLink,
				DocumentCode = arch.DocumentCode,
				OriginalCode = arch.OriginalCode,
				ObjectCode = arch.ObjectCode,
				VariantLink = arch.VariantLink,
				ReportCode = arch.ReportCode,
				SvodReportLink = arch.SvodReportLink,
				VariantName = arch.VariantName,
				DocumentName = arch.DocumentName,
				RealDocumentName = arch.DocumentName,
				ReportLink = arch.ReportLink,
				DateInfo = arch.DateInfo
			},
			OutputParams = new PrintResultOutputParams {
				ResultFilesForSave = files
			}
		};
		if (!string.IsNullOrEmpty(arch.Note)) {
			resData.OutputParams.Notes = new List<string> { arch.Note };
		}
		foreach (var file in resData.OutputParams.ResultFilesForSave) {
			if (string.IsNullOrEmpty(file.FileName)) {
				continue;
			}
			// Shared fields come from resData, once for each named file; file-specific values are
			// then set on the result.
			var primArch = ReportManagerModel.FillPrimaryServiceReportArguments(resData, out _);
			if (!string.IsNullOrEmpty(file.FileName)) {
				primArch.FileTransfer = new FileTransfer(file.FileName);
				primArch.CorrFields = file.CorrBcorrFields;
				primArch.Note += file.Note;
				if (primArch.CorrFields is { Count: > 0 }) {
					// The first value of the link1 correction field, when present, overrides the
					// document link.
					if (primArch.CorrFields.ContainsKey("link1") && primArch.CorrFields["link1"].Count > 0) {
						primArch.DocumentLink = primArch.CorrFields["link1"][0].ToString();
					}
				}
				// An empty variant name falls back to the file name.
				if (string.IsNullOrEmpty(primArch.VariantName)) {
					primArch.VariantName = primArch.FileTransfer.FileName;
				}
				listArch.Add(primArch);
			}
		}
		return listArch;
	}
	
	public static RazorViewRendererParams GetRendererParams(this IWorkbook workbook) {
		try {
			var valObj = workbook.DocumentProperties.Custom["RazorViewRendererParams"];
			// Null when the property is missing, is not text, or holds JSON that fails to parse.
			return valObj is not null && valObj.IsText && valObj.TextValue is not null ? JsonConvert.DeserializeObject<RazorViewRendererParams>(valObj.TextValue) : null;
		}
		catch {
			return null;
		}
	}

	public static void SaveRendererParams(this IWorkbook workbook, RazorViewRendererParams rendererParams) {
		try {
			// Only these four fields are stored; other RazorViewRendererParams members are not
			// persisted. Any failure, including a null argument, is swallowed.
			var valObj = new RazorViewRendererParams {
				IsStandalone = rendererParams.IsStandalone,
				IsTemplateManager = rendererParams.IsTemplateManager,
				UseSaveReports = rendererParams.UseSaveReports,
				Mode = rendererParams.Mode
			};
			workbook.DocumentProperties.Custom["RazorViewRendererParams"] = JsonConvert.SerializeObject(valObj);
		}
		catch {
			// Ignore
		}
	}
}
