/*
 * Helpers for the template manager write group and print settings into a template worksheet, build
 * export file names, and turn a TemplateManagerModel into download results or DTOs. The worksheet
 * helpers move a CellRange cell by cell and use SetCellBaseStyle and SetSystemRow to format the
 * rows that hold settings. The export helpers put the selection into the model and call its server
 * export method. They then read what that call left in TemplateBook, TemplateText or ScriptTable,
 * so the call must finish before those fields are read. The parsing helpers run ParseSheet and
 * then FillData before copying the model's lists into a TemplateConvertDto.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Exceptions;
using Allabex.Core.Utils;
using Allabex.Reports.DomainModels;
using Allabex.Utilities;
using Allabex.WebNext.Reports.Dto;
using Allabex.WebNext.Reports.Models.Enums;
using MKS.Spreadsheet;
using Allabex.SKCellConvert.Helpers;
using Allabex.Reports.DomainModels.QueryEdit.Helper;
using Microsoft.AspNetCore.Mvc;
using System.Text.Json;

namespace Allabex.WebNext.Reports.Utils;

public static class TemplateManagerHelper
{
    /// <summary>
    /// Appends a new group with the given field code, empty by default, to the end of GroupList.
    /// </summary>
    public static void AddGroupElement(this TemplateSettingsDto templateSettings, string code = "")
    {
        templateSettings.GroupList.Add(new GroupSettings() { FieldCode = code });
    }

    /// <summary>
    /// Writes the print settings into cell L1 as tag lines separated by newlines. The PortraitLimit
    /// and A3Limit lines appear only when their value is positive, and AttachOD is stored as 1 or
    /// 0.
    /// </summary>
    public static void RenderPrintSettings(this Worksheet sheet, TemplateSettingsDto templateSettings)
    {
        var sb = "";
        sb += $"<Format>{templateSettings.Format}</Format>\n";
        sb += $"<Viewer>{templateSettings.Viewer}</Viewer>\n";
        sb += $"<Caption>{templateSettings.TabName}</Caption>\n";
        sb += $"<FileName>{templateSettings.FileName}</FileName>\n";
        sb += $"<ReportForPrim>{(templateSettings.AttachOD ? 1 : 0)}</ReportForPrim>\n";
        if (templateSettings.PortraitLimit > 0)
        {
            sb += $"<PortraitLimit>{templateSettings.PortraitLimit}</PortraitLimit>\n";
        }
        if (templateSettings.A3Limit > 0)
        {
            sb += $"<A3Limit>{templateSettings.A3Limit}</A3Limit>\n";
        }
        if (sb == "")
            sheet.Cells["L1"].Value = null;
        else
        {
            // Strips the newline left after the last line before storing the text.
            sb = sb.TrimEnd(Environment.NewLine.ToCharArray());
            sheet.Cells["L1"].Value = sb;
        }
    }

    /// <summary>
    /// Widens the range with GetFullRowOrColumn, then removes its fill and sets every border to
    /// none.
    /// </summary>
    public static void RowColorClear(this CellRange range)
    {
        range = range.GetFullRowOrColumn();
        range.Fill.PatternType = PatternType.None;
        range.Borders.SetAllBorders(System.Drawing.Color.Transparent, BorderLineStyle.None);
    }

    /// <summary>
    /// Writes one group's settings along a row and returns the first cell of that row, so the
    /// caller can continue from column 0.
    /// </summary>
    public static CellRange InsertGroupSettings(this CellRange range, int index, bool insertFirstCell, bool autoFit, GroupSettings groupSettings)
    {
        // When set, the current cell gets the numbered group-header caption (index 0 shows as 1)
        // and the row is marked as a system row. The field code goes in the cell to the right of
        // the first cell of the widened range, and the flags start one cell further right.
        if (insertFirstCell)
        {
            range.Style.Font.Bold = false;
            range.SetCellBaseStyle();
            range.Value = "^ Шапка группы №" + (index + 1) + ":";
            range = range.GetFullRowOrColumn();
            range.SetSystemRow();
            range = range[0];
            range = range.Offset(0, 1);
            range.SetCellBaseStyle();
            range.Value = groupSettings.FieldCode;
            range = range.Offset(0, 1);
        }
        range.SetCellBaseStyle();
        range.Alignment.Horizontal = SpreadsheetHorizontalAlignment.General;
        // Five settings follow in adjacent cells in this fixed order: BeginOnNewSheet,
        // BeginOnNewPage, GroupSymbol, ThroughLine, FixingRegion. Changing the order moves the
        // values into other columns.
        range.Value = groupSettings.BeginOnNewSheet;
        if (autoFit)
        {
            Autofit(range);
        }
        range = range.Offset(0, 1);
        range.SetCellBaseStyle();
        range.Alignment.Horizontal = SpreadsheetHorizontalAlignment.General;
        range.Value = groupSettings.BeginOnNewPage;
        if (autoFit)
        {
            Autofit(range);
        }
        range = range.Offset(0, 1);
        range.SetCellBaseStyle();
        range.Alignment.Horizontal = SpreadsheetHorizontalAlignment.General;
        range.Value = groupSettings.GroupSymbol;
        if (autoFit)
        {
            Autofit(range);
        }
        range = range.Offset(0, 1);
        range.SetCellBaseStyle();
        range.Alignment.Horizontal = SpreadsheetHorizontalAlignment.General;
        range.Value = groupSettings.ThroughLine;
        if (autoFit)
        {
            Autofit(range);
        }
        range = range.Offset(0, 1);
        range.SetCellBaseStyle();
        range.Alignment.Horizontal = SpreadsheetHorizontalAlignment.General;
        range.Value = groupSettings.FixingRegion;
        if (autoFit)
        {
            Autofit(range);
        }
        // Moves back to column 0 of the row just written.
        range = range.Worksheet[range.TopRowIndex, 0];
        return range;
    }

    /// <summary>
    /// Marks the row below as a system row and writes the group-end caption with indx as given, not
    /// shifted by one as in InsertGroupSettings.
    /// </summary>
    public static void InsertGroupEnd(this CellRange range, int indx)
    {
        range = range.Offset(1, 0);
        range.SetSystemRow();
        range.Value = "^ Концовка группы №" + indx + ":";
        range.Offset(-1, 0);
    }

    /// <summary>
    /// Only a Create operation adds the script prefix and drops the extension; other operations
    /// return fName unchanged. For example, "sales.xlsx" with sys false gives "XL_REPORT-XL_sales".
    /// </summary>
    public static string GetFileName(string fName, bool sys, TemplateManagerModel.OperationType operationType)
    {
        if (operationType != TemplateManagerModel.OperationType.Create)
            return fName;
        var result = GetPrefixScriptFileName(fName, sys) + Path.GetFileNameWithoutExtension(fName);
        return result;
    }

    /// <summary>
    /// The extension match is exact and case-sensitive, so ".RTF" and ".xls" both take the XL
    /// branch. The sys flag inserts "SYS_" after the dash, so "a.bas" with sys true gives
    /// "BAS_REPORT-SYS_BAS_".
    /// </summary>
    public static string GetPrefixScriptFileName(string fName, bool sys)
    {
        var n = Path.GetExtension(fName) switch
        {
            ".rtf" => "RTF_REPORT-" + (!sys ? "" : "SYS_") + "RTF_",
            ".bas" => "BAS_REPORT-" + (sys ? "SYS_" : "") + "BAS_",
            _ => "XL_REPORT-" + (sys ? "SYS_" : "") + "XL_",
        };
        return n;
    }

    /// <summary>
    /// A null workbook returns only the format and viewer lists and the GroupSettings descriptions.
    /// Otherwise the sheet is parsed into the model first. Any exception yields null.
    /// </summary>
    public static TemplateConvertDto GetTemplateConvert(TemplateManagerModel model, IWorkbook workbook)
    {
        try
        {
            if (workbook == null)
            {
                return new TemplateConvertDto
                {
                    ReportFormars = GetEnumComboValues(typeof(TmReportFormatEnum)),
                    Viewers = GetEnumComboValues(typeof(TmViewer)),
                    Descriptions = MaketUtils.BuildDescriptions([typeof(GroupSettings)]),
                };
            }
            else
            {
                model.ParseSheet(workbook, false);
                model.FillData();
                return new TemplateConvertDto
                {
                    ReportFormatViewer = model.ReportFormatViewer,
                    TemplateSortListElements = model.TemplateSortListElements,
                    TemplateGroupCodes = model.TemplateGroupCodes,
                    TemplateGroupElements = model.TemplateGroupElements,
                    TemplateHeaderElements = model.TemplateHeaderElements,
                    ReportFormars = GetEnumComboValues(typeof(TmReportFormatEnum)),
                    Viewers = GetEnumComboValues(typeof(TmViewer)),
                    Descriptions = MaketUtils.BuildDescriptions([typeof(GroupSettings)]),
                };
            }
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Fits the whole column at the range's left edge, not just the cell.
    /// </summary>
    static void Autofit(CellRange range)
    {
        range.Worksheet.Columns[range.LeftColumnIndex].AutoFit();
    }

    /// <summary>
    /// Turns each enum member into an anonymous object with its name, integer value and
    /// description; a member named M with value 2 becomes key "M" and val 2.
    /// </summary>
    static List<object> GetEnumComboValues(Type t)
    {
        var comboElements = new List<object>();
        var values = Enum.GetValues(t);
        foreach (var value in values)
        {
            comboElements.Add(new
            {
                key = value.ToString(),
                val = Convert.ToInt32(value),
                text = ((Enum)value).GetEnumDescription()
            });
        }
        return comboElements;
    }

    /// <summary>
    /// Exports only the first selected template and file name; any further selections are not used
    /// here.
    /// </summary>
    public static async Task<ActionResult> HandleFileExportAsync(TemplateManagerModel model, CancellationToken cancellationToken)
    {
        model.ExportedTemplateFileName = model.SelectedFiles[0];
        model.ExportedTemplate = Tuple.Create(model.SelectedTemplates[0].Item1, model.SelectedTemplates[0].Item2);

        // This call leaves either TemplateBook or TemplateText filled. A workbook takes precedence
        // and is saved in the format given by the selected file name's extension.
        await model.ExportTemplateFromServerToFileAsync(cancellationToken);

        byte[] fileContent;
        if (model.TemplateBook != null)
        {
            var workbook = (IWorkbook)model.TemplateBook;
            var format = ReportXHelper.GetSpreadsheetDocumentFormat(model.ExportedTemplateFileName);
            fileContent = workbook.SaveDocument(format);

            return new FileContentResult(fileContent, "application/octet-stream")
            {
                FileDownloadName = model.ExportedTemplate.Item1,
            };
        }

        // When the call produced neither a book nor text, a SoftException is thrown instead of
        // returning a file.
        if (model.TemplateText == null)
        {
            throw new SoftException(LocalizableResources.TemplateManagerController_HandleFileExport_Шаблон_недоступен);
        }

        // Text templates are encoded with Encoding.Default, unlike script exports, which use
        // UTF-8.
        fileContent = System.Text.Encoding.Default.GetBytes(model.TemplateText);

        return new FileContentResult(fileContent, "application/octet-stream")
        {
            FileDownloadName = model.ExportedTemplate.Item1,
        };
    }

    /// <summary>
    /// More than one selected template produces one combined script named templates.sql; otherwise
    /// the first selected file name plus ".sql" is used.
    /// </summary>
    public static async Task<ActionResult> HandleScriptExportAsync(TemplateManagerModel model, CancellationToken cancellationToken)
    {
        model.ExportedTemplateFileName = model.SelectedTemplates.Count > 1
            ? "templates"
            : model.SelectedFiles[0];

        var fileContent = await ScriptExportAsync(model, cancellationToken);
        var bytes = Encoding.UTF8.GetBytes(fileContent);
        return new FileContentResult(bytes, "application/octet-stream")
        {
            FileDownloadName = model.ExportedTemplateFileName + ".sql",
        };
    }

    /// <summary>
    /// Returns the same combined script text as the script download, as a string instead of a file.
    /// </summary>
    public static async Task<string> HandleClipboardExportAsync(TemplateManagerModel model, CancellationToken cancellationToken)
    {
        var fileContent = await ScriptExportAsync(model, cancellationToken);
        return fileContent;
    }

    /// <summary>
    /// Moves range2 to column 0 of its row. For as many columns as TemplateHeaderRange has entries,
    /// it gives each cell thin borders in the top-border color of the matching cell of range,
    /// stepping both ranges right together.
    /// </summary>
    public static void RowBorder(TemplateManagerModel model, CellRange range, CellRange range2)
    {
        range2 = range2.Worksheet[range2.TopRowIndex, 0];
        for (int x = 0; x < model.TemplateHeaderRange.Count; x++)
        {
            range2.Borders.SetAllBorders(range.Borders.TopBorder.Color, BorderLineStyle.Thin);
            range2 = range2.Offset(0, 1);
            range = range.Offset(0, 1);
        }
    }

    /// <summary>
    /// Does the same parsing as the workbook branch of GetTemplateConvert, but without the null
    /// check and without catching exceptions.
    /// </summary>
    public static TemplateConvertDto ParseSheet(TemplateManagerModel model, IWorkbook sheet)
    {
        model.ParseSheet(sheet, false);
        model.FillData();
        return new TemplateConvertDto
        {
            ReportFormatViewer = model.ReportFormatViewer,
            TemplateSortListElements = model.TemplateSortListElements,
            TemplateGroupCodes = model.TemplateGroupCodes,
            TemplateGroupElements = model.TemplateGroupElements,
            TemplateHeaderElements = model.TemplateHeaderElements,
            ReportFormars = GetEnumComboValues(typeof(TmReportFormatEnum)),
            Viewers = GetEnumComboValues(typeof(TmViewer)),
            Descriptions = MaketUtils.BuildDescriptions([typeof(GroupSettings)]),
        };
    }

    /// <summary>
    /// Exports each selected template in turn through the model's shared ExportedTemplate and
    /// ScriptTable, so templates are processed one at a time in selection order.
    /// </summary>
    static async Task<string> ScriptExportAsync(TemplateManagerModel model, CancellationToken cancellationToken)
    {
        var builder = new StringBuilder();
        foreach (var template in model.SelectedTemplates)
        {
            model.ExportedTemplate = Tuple.Create(template.Item1, template.Item2);
            await model.ExportTemplateFromServerToScriptAsync(cancellationToken);
            // A missing table for any template aborts the whole export with a SoftException, and
            // the scripts already gathered are discarded.
            if (model.ScriptTable == null)
            {
                throw new SoftException(LocalizableResources.TemplateManagerController_HandleScriptExport_Скрипт_недоступен);
            }
            // Only the first column of each row is written, one row per line, and a blank line
            // separates templates; an empty table adds nothing.
            if (model.ScriptTable.Rows.Count > 0 && model.ScriptTable.Columns.Count > 0)
            {
                foreach (DataRow row in model.ScriptTable.Rows)
                {
                    builder.AppendLine(row[0].ToString());
                }
                builder.AppendLine();
            }
        }
        return builder.ToString();
    }
}
