using System.Text;
using Allabex.SKCellConvert.Types;
using MKS.Spreadsheet;
using Newtonsoft.Json;

namespace Allabex.SKCellConvert.Helpers
{
    /// <summary>
    /// Work on report books: making a book, splitting it into files by its sheets, its split information
    /// (the custom properties a report book is made with) and its text as RTF; splitting an RTF text into
    /// documents by their tags.
    /// </summary>
    public static class Helper
    {
        /// <summary>Custom property of a report book: the report's name, the name its copies are saved under.</summary>
        public const string ReportEditReportNameParName = "ReportName";

        /// <summary>Custom property of a report book: the report's base parameters (JSON) its save reads.</summary>
        public const string ReportBaseParamsParName = "ReportBaseParams";

        /// <summary>Custom property of a report book: the correspondents' fields by sheet name (JSON).</summary>
        public const string CbcrSplitInfoParName = "CbcrSplitInfo";

        /// <summary>The tag that starts a document in a split RTF text, its file name before the closing mark.</summary>
        public const string ExtendedTagStart = "<<DOC:", ExtendedTagEnd = ">>";

        public static Workbook CreateWorkbook() => new();

        /// <summary>The named style of a template's system rows (the rows of its settings and marks, not printed).</summary>
        public const string SystemStyleName = "System";

        /// <summary>
        /// Gives the book the style of the system rows.
        /// </summary>
        public static void SetSystemStyle(Workbook book)
        {
            if (!book.Styles.Contains(SystemStyleName))
                book.Styles.Add(SystemStyleName);
        }

        /// <summary>
        /// Marks the whole rows of the range as system rows (filled grey).
        /// </summary>
        public static void SetSystemRow(this CellRange range)
        {
            range = range.GetFullRowOrColumn();
            range.Fill.PatternType = PatternType.Solid;
            range.Fill.BackgroundColor = System.Drawing.Color.LightGray;
        }

        /// <summary>
        /// Marks again the rows of the range that are system rows: the first row and those whose first cell
        /// holds a mark ("^ ...").
        /// </summary>
        public static void UpdateSystemRow(CellRange range)
        {
            for (var row = range.TopRowIndex; row <= range.BottomRowIndex; row++)
            {
                var first = range.Worksheet[row, 0];
                if (row == 0 || (first.Value as string)?.StartsWith("^", StringComparison.Ordinal) == true)
                    first.SetSystemRow();
            }
        }

        /// <summary>
        /// The look of a settings cell of a template: thin borders around it.
        /// </summary>
        public static void SetCellBaseStyle(this CellRange range) =>
            range.Borders.SetAllBorders(System.Drawing.Color.Gray, BorderLineStyle.Thin);

        /// <summary>
        /// The whole rows (or columns) the range spans.
        /// </summary>
        public static CellRange GetFullRowOrColumn(this CellRange range, bool isRow = true) =>
            isRow ? range.Worksheet.Range[$"{range.TopRowIndex + 1}:{range.BottomRowIndex + 1}"]
                  : range.Worksheet.Range[$"{ColumnName(range.LeftColumnIndex)}:{ColumnName(range.RightColumnIndex)}"];

        /// <summary>
        /// The range from the first range's top left cell to the second's bottom right one.
        /// </summary>
        public static CellRange GetRangeFromRanges(CellRange first, CellRange last) =>
            first.Worksheet.Range[$"{ColumnName(first.LeftColumnIndex)}{first.TopRowIndex + 1}:{ColumnName(last.RightColumnIndex)}{last.BottomRowIndex + 1}"];

        private static string ColumnName(int index) => index < 26 ? ((char)('A' + index)).ToString() : ColumnName(index / 26 - 1) + (char)('A' + index % 26);

        /// <summary>
        /// The files a book breaks into: one a sheet, named after it, holding that sheet.
        /// </summary>
        public static Dictionary<string, List<string>> GetBreakFileNames(IWorkbook workbook)
        {
            var result = new Dictionary<string, List<string>>();
            for (var i = 0; i < workbook.Worksheets.Count; i++)
                result[workbook.Worksheets[i].Name] = [workbook.Worksheets[i].Name];
            return result;
        }

        /// <summary>
        /// Writes a book of the listed sheets for each file name into the folder (name.xlsx); the paths of
        /// the files written come back. Sheets the book lacks are left out; a file with none is not written.
        /// </summary>
        public static List<string> SaveBreak(object progress, IWorkbook workbook, string directory, Dictionary<string, List<string>> breakNamesDict)
        {
            var files = new List<string>();
            var names = Enumerable.Range(0, workbook.Worksheets.Count).Select(i => workbook.Worksheets[i].Name).ToList();
            foreach (var (fileName, sheets) in breakNamesDict)
            {
                using var part = CreateWorkbook();
                foreach (var sheet in (sheets ?? []).Where(names.Contains))
                    part.Worksheets.Add(sheet).CopyFrom(workbook.Worksheets[sheet]);
                if (part.Worksheets.Count == 0)
                    continue;
                var path = Path.Combine(directory, Path.ChangeExtension(Path.GetFileName(fileName), ".xlsx"));
                part.SaveDocument(path);
                files.Add(path);
            }
            return files;
        }

        /// <summary>
        /// The book's base parameters (the report it was made by, for which document), and the
        /// correspondents' fields by sheet into cbcrDict; the given parameters when the book has none.
        /// </summary>
        public static string GetBookSplitInfo(IWorkbook workbook, string reportBaseParams, Dictionary<string, Dictionary<string, object>> cbcrDict)
        {
            var split = workbook.DocumentProperties.Custom[CbcrSplitInfoParName]?.TextValue;
            if (!string.IsNullOrEmpty(split))
            {
                foreach (var (sheet, fields) in JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, object>>>(split))
                    cbcrDict[sheet] = fields;
            }
            var parameters = workbook.DocumentProperties.Custom[ReportBaseParamsParName]?.TextValue;
            return string.IsNullOrEmpty(parameters) ? reportBaseParams : parameters;
        }

        /// <summary>
        /// The active sheet's shown cells as RTF, a paragraph a row, the cells parted by tabs.
        /// </summary>
        public static string ConvertXlsToRtf(IWorkbook workbook, string fileName, bool allSheets, int sheetIndex)
        {
            var sheet = workbook.Worksheets.ActiveWorksheet;
            var used = sheet.GetUsedRange();
            var rows = new List<string>();
            for (var r = used.TopRowIndex; r <= used.BottomRowIndex; r++)
                rows.Add(string.Join("\t", Enumerable.Range(used.LeftColumnIndex, used.ColumnCount).Select(c => sheet[r, c].DisplayText)));
            if (rows.All(string.IsNullOrEmpty))
                return null;
            var rtf = new StringBuilder("{\\rtf1\\ansi ");
            foreach (var row in rows)
            {
                foreach (var c in row)
                    rtf.Append(c switch { '\\' or '{' or '}' => "\\" + c, '\t' => "\\tab ", < (char)128 => c.ToString(), _ => $"\\u{(short)c}?" });
                rtf.Append("\\par ");
            }
            return rtf.Append('}').ToString();
        }

        /// <summary>
        /// Splits an RTF text into documents: each tag (<see cref="ExtendedTagStart"/>file name
        /// <see cref="ExtendedTagEnd"/>) starts one, which runs to the next tag; each part keeps the text's
        /// header (what precedes the first tag) and is closed. Keyed by file name (several parts of one
        /// name are listed in order); a text with no tag gives none. The start and end of the tag and the
        /// file name's prefix may be given instead.
        /// </summary>
        public static Dictionary<string, List<RtfDocumentPart>> SplitRTFDocumentByExtendedTag(string rtfText, string tagStart, string tagEnd, string fileNamePrefix)
        {
            tagStart = string.IsNullOrEmpty(tagStart) ? ExtendedTagStart : tagStart;
            tagEnd = string.IsNullOrEmpty(tagEnd) ? ExtendedTagEnd : tagEnd;
            var result = new Dictionary<string, List<RtfDocumentPart>>();
            var start = rtfText?.IndexOf(tagStart, StringComparison.Ordinal) ?? -1;
            if (start < 0)
                return result;
            var header = rtfText.Substring(0, start);
            while (start >= 0)
            {
                var nameEnd = rtfText.IndexOf(tagEnd, start + tagStart.Length, StringComparison.Ordinal);
                if (nameEnd < 0)
                    break;
                var name = fileNamePrefix + rtfText.Substring(start + tagStart.Length, nameEnd - start - tagStart.Length).Trim();
                var next = rtfText.IndexOf(tagStart, nameEnd, StringComparison.Ordinal);
                var body = next < 0 ? rtfText.Substring(nameEnd + tagEnd.Length) : rtfText.Substring(nameEnd + tagEnd.Length, next - nameEnd - tagEnd.Length);
                var part = header + body.TrimEnd().TrimEnd('}');
                var depth = part.Count(c => c == '{') - part.Count(c => c == '}');
                if (!result.TryGetValue(name, out var parts))
                    result[name] = parts = [];
                parts.Add(new RtfDocumentPart { DocumentFileName = name, DocumentRtfPart = part + new string('}', Math.Max(depth, 0)) });
                start = next;
            }
            return result;
        }
    }
}
