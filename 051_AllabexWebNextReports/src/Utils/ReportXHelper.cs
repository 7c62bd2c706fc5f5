/*
 * Builds per-page context menus for spreadsheet report cells, and picks document formats from file
 * extensions. GetClientMenu walks every cell of a SimpleBook that carries a system field id and
 * maps that id back to its field code. It feeds the code's detalization XML to
 * GetSystemFieldElements, which turns each detail node into menu items. Item names are numbered
 * per page and attached to cells by row and column. Two extension methods map a file name's
 * extension to a spreadsheet or rich-edit format and fall back to a default for unknown ones.
 */
using MKS.Spreadsheet;
using MKS.XtraRichEdit;
using System.Collections.Generic;
using System.Linq;
using Allabex.Reports.DomainObjects.ReportManager;
using TaskArguments = Allabex.Reports.DomainObjects.ReportManager.TaskArguments;
using Allabex.SKCellConvert.Types;
using System.Xml;
using System.IO;
using System;
using Allabex.WebNext.Reports.Dto;

namespace Allabex.WebNext.Reports.Utils;

public static class ReportXHelper
{
    /// <summary>
    /// Returns, per page index, the menu item names with their numbers and, for each row and
    /// column, the set of numbers that apply there. It returns null when either input dictionary is
    /// missing, when no page has a menu cell, or when anything throws.
    /// </summary>
    public static Dictionary<int, MenuCellsDto> GetClientMenu(this SimpleBook book)
    {
        if (book?.SystemFields == null || book.DetalizationDict == null)
            return null;
        try
        {
            var result = new Dictionary<int, MenuCellsDto>();
            // The counter is shared across pages, while each page gets its own ValuesDictionary,
            // so numbering keeps growing: names A and B on page 0 get 0 and 1, and a new name C on
            // page 1 gets 2.
            int i = 0;
            // Inverts SystemFields from code-to-id into id-to-code; a repeated id makes
            // ToDictionary throw, and the catch then returns null for the whole book.
            var systemFieldIdsDictionary = book.SystemFields.ToDictionary(systemFieldsPair => systemFieldsPair.Value, systemFieldsPair => systemFieldsPair.Key);

            foreach (var (pageIndex, pg) in book.Pages)
            {
                var menuCells = new MenuCellsDto();
                foreach (var (rowIdx, row) in pg.Rows)
                {
                    foreach (var (colIdx, cell) in row.Cells)
                    {
                        if (!cell.SystemFieldId.HasValue)
                            continue;
                        // An id with no code in SystemFields makes this indexer throw, which also
                        // ends in null.
                        string fieldCode = systemFieldIdsDictionary[cell.SystemFieldId.Value];
                        // A field with no detalization entry yields an empty string, so it
                        // produces no elements and the cell gets no menu entry.
                        string xmlText = book.DetalizationDict != null && book.DetalizationDict.TryGetValue(fieldCode, out var value) ? value : string.Empty;
                        List<SystemFieldElement> systemFieldElements = ReportXHelper.GetSystemFieldElements(xmlText);
                        foreach (SystemFieldElement systemFieldElement in systemFieldElements)
                        {
                            // A name already seen on the same page reuses its number, and the
                            // HashSet keeps one copy when a cell lists a name twice.
                            if (!menuCells.ValuesDictionary.ContainsKey(systemFieldElement.Name))
                                menuCells.ValuesDictionary.Add(systemFieldElement.Name, i++);
                            // Creates the row map and then the column set on first use, so each
                            // cell's set ends up holding every number its elements resolve to.
                            if (menuCells.MenuDictionary.TryGetValue(rowIdx, out var rowDict))
                            {
                                if (rowDict.TryGetValue(colIdx, out var collumnHashSet))
                                    collumnHashSet.Add(menuCells.ValuesDictionary[systemFieldElement.Name]);
                                else
                                    rowDict.Add(colIdx, [menuCells.ValuesDictionary[systemFieldElement.Name]]);
                            }
                            else
                                menuCells.MenuDictionary.Add(rowIdx, new Dictionary<int, HashSet<int>> { { colIdx, [menuCells.ValuesDictionary[systemFieldElement.Name]] } });
                        }
                    }
                }
                // Pages without any menu cell are left out of the result.
                if (menuCells.MenuDictionary.Count > 0)
                    result.Add(pageIndex, menuCells);
            }
            return result.Count == 0 ? null : result;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Parses detalization XML into menu elements, one per detail node at any depth, plus four
    /// extra copies for each node whose method is PRINT_DOC. Empty or whitespace text gives an
    /// empty list without parsing.
    /// </summary>
    public static List<SystemFieldElement> GetSystemFieldElements(string xmlText)
    {
        var systemFieldElements = new List<SystemFieldElement>();
        if (string.IsNullOrWhiteSpace(xmlText))
            return systemFieldElements;
        try
        {
            var doc = new XmlDocument();
            // Malformed XML fails here, before any element is gathered, so the catch below returns
            // an empty list; a later failure returns the elements gathered so far.
            doc.Load(new StringReader(xmlText));
            var detailNodes = doc.GetElementsByTagName("detail");
            for (int n = 0; n < detailNodes.Count; n++)
            {
                if (detailNodes[n] == null)
                    continue;
                // GetAttribute yields an empty string when name is absent, and the method checks
                // below fill such a blank name with a localized default caption.
                var systemFieldElement = new SystemFieldElement() { Name = ((XmlElement)detailNodes[n]).GetAttribute("name"), };
                foreach (XmlElement xmlElement in detailNodes[n].ChildNodes.OfType<XmlElement>())
                {
                    // For add_group, method, squery_code, link_field and obj_code_field, a later
                    // child of the same name overwrites an earlier one.
                    if (xmlElement.Name == "add_group")
                        systemFieldElement.AddGroup = xmlElement.GetAttribute("value");
                    if (xmlElement.Name == "add_nastr")
                    {
                        // Repeated add_nastr children are joined with commas: values 10 and 20
                        // give "10,20".
                        if (string.IsNullOrEmpty(systemFieldElement.AddNastr))
                            systemFieldElement.AddNastr = xmlElement.GetAttribute("value");
                        else
                            systemFieldElement.AddNastr += "," + xmlElement.GetAttribute("value");
                    }
                    if (xmlElement.Name == "add_values")
                    {
                        string key = xmlElement.GetAttribute("code");
                        // The marker sequences are turned into curly braces before the value is
                        // stored.
                        string value = xmlElement.GetAttribute("value")
                            .Replace("•1", "{")
                            .Replace("•2", "}")
                            .Replace("•3", "{")
                            .Replace("•4", "}");
                        systemFieldElement.AddValueDict ??= new Dictionary<string, string>();
                        // A repeated code keeps the last value.
                        systemFieldElement.AddValueDict[key] = value;
                    }
                    if (xmlElement.Name == "method")
                        systemFieldElement.Method = xmlElement.GetAttribute("value");
                    if (xmlElement.Name == "squery_code")
                        systemFieldElement.SqueryCode = xmlElement.GetAttribute("value");
                    if (xmlElement.Name == "link_field")
                        systemFieldElement.LinkField = xmlElement.GetAttribute("value");
                    if (xmlElement.Name == "obj_code_field")
                        systemFieldElement.ObjCodeField = xmlElement.GetAttribute("value");
                }
                // Method names are compared ignoring case. PRINT_DOC_OBJCODE and OPEN_DOC each set
                // one menu action and fill a blank name, and any other method leaves
                // PrintDocMenuItem unset here.
                if (string.Equals(systemFieldElement.Method, "PRINT_DOC_OBJCODE", StringComparison.InvariantCultureIgnoreCase))
                {
                    systemFieldElement.PrintDocMenuItem = TaskArguments.ExecSqueryParams.PrintDocMenuEnum.PrintDoc;
                    if (string.IsNullOrEmpty(systemFieldElement.Name))
                        systemFieldElement.Name = LocalizableResources.ReportXHelper_GetSystemFieldElements_Печать_документа;
                }
                else if (string.Equals(systemFieldElement.Method, "OPEN_DOC", StringComparison.InvariantCultureIgnoreCase))
                {
                    systemFieldElement.PrintDocMenuItem = TaskArguments.ExecSqueryParams.PrintDocMenuEnum.OpenDoc;
                    if (string.IsNullOrEmpty(systemFieldElement.Name))
                        systemFieldElement.Name = LocalizableResources.ReportXHelper_GetSystemFieldElements_Открыть_документ;
                }
                systemFieldElements.Add(systemFieldElement);
                // Only a PRINT_DOC method reaches the block below; every element has already been
                // added once at this point.
                if (!string.Equals(systemFieldElement.Method, "PRINT_DOC", StringComparison.CurrentCultureIgnoreCase))
                    continue;
                {
                    systemFieldElement.PrintDocMenuItem = TaskArguments.ExecSqueryParams.PrintDocMenuEnum.PrintDoc;
                    if (string.IsNullOrEmpty(systemFieldElement.Name))
                        systemFieldElement.Name = LocalizableResources.ReportXHelper_GetSystemFieldElements_Печать_документа;
                    // Each copy is taken after the base element has its PrintDoc action and name,
                    // so it carries the same parsed fields before getting its own action and
                    // caption. One PRINT_DOC node thus yields five entries, with actions PrintDoc,
                    // PrintAndView, RelateDoc, ExportXML and OpenDoc.
                    SystemFieldElement systemFieldElement2 = systemFieldElement.GetCopy();
                    systemFieldElement2.PrintDocMenuItem = TaskArguments.ExecSqueryParams.PrintDocMenuEnum.PrintAndView;
                    systemFieldElement2.Name = LocalizableResources.ReportXHelper_GetSystemFieldElements_Открыть_в_общем_просмотре;
                    systemFieldElements.Add(systemFieldElement2);
                    SystemFieldElement systemFieldElement3 = systemFieldElement.GetCopy();
                    systemFieldElement3.PrintDocMenuItem = TaskArguments.ExecSqueryParams.PrintDocMenuEnum.RelateDoc;
                    systemFieldElement3.Name = LocalizableResources.ReportXHelper_GetSystemFieldElements_Связи_документов;
                    systemFieldElements.Add(systemFieldElement3);
                    SystemFieldElement systemFieldElement4 = systemFieldElement.GetCopy();
                    systemFieldElement4.PrintDocMenuItem = TaskArguments.ExecSqueryParams.PrintDocMenuEnum.ExportXML;
                    systemFieldElement4.Name = LocalizableResources.ReportXHelper_GetSystemFieldElements_Выгрузка_структуры_документа;
                    systemFieldElements.Add(systemFieldElement4);
                    SystemFieldElement systemFieldElement5 = systemFieldElement.GetCopy();
                    systemFieldElement5.PrintDocMenuItem = TaskArguments.ExecSqueryParams.PrintDocMenuEnum.OpenDoc;
                    systemFieldElement5.Name = LocalizableResources.ReportXHelper_GetSystemFieldElements_Открыть_документ;
                    systemFieldElements.Add(systemFieldElement5);
                }
            }
        }
        catch
        {
            // ignored
        }
        return systemFieldElements;
    }

    /// <summary>
    /// Drops the dot and lowercases the extension, so "Report.XLT" gives Xlt; any other or missing
    /// extension falls back to Xlsx.
    /// </summary>
    public static MKS.Spreadsheet.DocumentFormat GetSpreadsheetDocumentFormat(this string fileName)
    {
        var ext = Path.GetExtension(fileName);
        ext = ext.Replace(".", "").ToLower();
        switch (ext)
        {
            case "xls":
                return MKS.Spreadsheet.DocumentFormat.Xls;
            case "xlsx":
                return MKS.Spreadsheet.DocumentFormat.Xlsx;
            case "xlt":
                return MKS.Spreadsheet.DocumentFormat.Xlt;
            case "xltx":
                return MKS.Spreadsheet.DocumentFormat.Xltx;
            default:
                return MKS.Spreadsheet.DocumentFormat.Xlsx;
        }
    }

    /// <summary>
    /// Only an rtf extension, in any case, gives Rtf; every other name is treated as PlainText.
    /// </summary>
    public static MKS.XtraRichEdit.DocumentFormat GetRichEditDocumentFormat(this string fileName)
    {
        var ext = Path.GetExtension(fileName);
        ext = ext.Replace(".", "").ToLower();
        switch (ext)
        {
            case "rtf":
                return MKS.XtraRichEdit.DocumentFormat.Rtf;
            default:
                return MKS.XtraRichEdit.DocumentFormat.PlainText;
        }
    }
}
