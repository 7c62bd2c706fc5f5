/*
 * Static helpers for the web reports layer. They save report outcomes through a report adapter
 * proxy, build list-print templates from column definitions, and turn those definitions into
 * parallel property lists and number format strings. They also compose SQL text and cell colour
 * formulas for templates, and run the report generator. Both column helpers merge columns the same
 * way: DataTable column names, lower-cased, go into a dictionary first. Then each PrintColumn
 * whose name is not yet present is added with a fresh Order, and entries are emitted sorted by
 * Order. ReportGenerateAsync either stops early on input status codes or runs a factory-built
 * Generator and wraps its outcome in a GeneratorResult.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Calculator.Functions;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.ReportGenerator.Base;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.Reports.Core;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.Reports.DomainObjects.ReportGenerator;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.Utilities;
using Allabex.WebNext.Reports.Dto;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Allabex.WebNext.Reports.Utils
{
    [Serializable]
    public class UtilsReport
    {
        /// <summary>
        /// The save author is the session user unless ReportControls.SaveUser holds a positive
        /// value, which then wins. The id goes to SaveChangesAsync as a string, and the same token
        /// cancels both the proxy call and the adapter call.
        /// </summary>
        public static async Task<SaveResult> SaveAsync(IProxy<ReportAdapter> reportProxy, ReportOutcome outcome, UserSession userSession, CancellationToken canceltoken = default)
        {
            int uid = userSession.Id;
            if (outcome.ReportControls.SaveUser != null && outcome.ReportControls.SaveUser > 0)
                uid = outcome.ReportControls.SaveUser.Value;
            return await reportProxy.ExecuteAsync(a => a.SaveChangesAsync(outcome, uid.ToString(), canceltoken), canceltoken);
        }

        /// <summary>
        /// Builds a PrintOutcome whose Code and ObjectCode are both objectCode. It splits the
        /// column definitions into five index-aligned lists and passes them, with the header,
        /// footer and total flag, to the print adapter's GetSpisokPropAsync; the second adapter
        /// argument is null.
        /// </summary>
        internal static async Task<PrintOutcome> GetListTemplate(UserSession user, string objectCode,
            List<PrintColumn> columns, IProxy<PrintAdapter> printProxy,
            string cHeader, string cFooter, string bTotal, CancellationToken cancellationToken = default)
        {
            var printOutcome = new PrintOutcome { Code = objectCode, ObjectCode = objectCode };
            // No DataTable is passed, so only the given columns appear. The first column with a
            // given name gets Order 0, the next new name 1, and so on, so the list order is kept.
            var columnProperties = GetColumnProperties(columns);
            var columnNames = columnProperties[0].ToList();
            var columnWidths = columnProperties[1].ToList();
            var columnVisibles = columnProperties[2].ToList();
            var columnTitles = columnProperties[3].ToList();
            var columnTypes = columnProperties[4].ToList();

            return await printProxy.ExecuteAsync(a => a.GetSpisokPropAsync(printOutcome, null, cHeader, cFooter,
                bTotal, columnNames, columnWidths, columnVisibles, columnTitles, columnTypes, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// Returns five index-aligned lists in this order: names, widths, visibility, titles,
        /// types. Example: a DataTable with columns "ID" and "Sum" plus PrintColumns "sum" and
        /// "note" gives keys "id" and "sum" from the data. "note" is then added with Order 0,
        /// because i only advances for columns actually added. Keys compare case-sensitively, so a
        /// PrintColumn name must be lower-case to match a data column. Entries taken from the data
        /// have only Name set.
        /// </summary>
        public static List<List<string>> GetColumnProperties(List<PrintColumn> columns, DataTable data = null)
        {
            var pcd = new Dictionary<string, PrintColumn>();
            if (data != null)
                foreach (var c in data.Columns)
                {
                    string nm = ((DataColumn)c)?.ColumnName.ToLower();
                    if (nm != null && !pcd.ContainsKey(nm)) pcd.Add(nm, new PrintColumn { Name = nm });
                }
            int i = 0;
            foreach (var c in columns)
            {
                // A name already present, from the data or an earlier column, is skipped and its
                // Order is left untouched.
                if (!pcd.ContainsKey(c.Name))
                {
                    c.Order = i++;
                    pcd.Add(c.Name, c);
                }
            }

            var result1 = new List<string>();
            var wd = new List<string>();
            var visible = new List<string>();
            var title = new List<string>();
            var type = new List<string>();

            // OrderBy is stable, so entries with equal Order keep the order in which the
            // dictionary enumerates them.
            var listColumns = pcd.Values.OrderBy(c => c.Order).ToList();
            foreach (var column in listColumns)
            {
                result1.Add(column.Name);
                wd.Add(column.Width);
                visible.Add(column.Visible);
                type.Add(column.Type);
                title.Add(column.Title);
            }
            return new List<List<string>> { result1, wd, visible, title, type };
        }

        /// <summary>
        /// Uses the same merge and Order assignment as GetColumnProperties. With the same
        /// arguments, format i therefore belongs to the name at index i of that method's lists.
        /// Each column's Format string is converted by DataFormatsChar.
        /// </summary>
        public static List<string> GetColumnsFormats(List<PrintColumn> columns, DataTable data = null)
        {
            var pcd = new Dictionary<string, PrintColumn>();
            if (data != null)
            {
                foreach (DataColumn c in data.Columns)
                {
                    var nm = c?.ColumnName.ToLower();
                    if (nm != null && !pcd.ContainsKey(nm)) pcd.Add(nm, new PrintColumn { Name = nm });
                }
            }

            int i = 0;
            foreach (var c in columns)
            {
                if (!pcd.ContainsKey(c.Name))
                {
                    c.Order = i++;
                    pcd.Add(c.Name, c);
                }
            }

            var result1 = new List<string>();

            var listColumns = pcd.Values.OrderBy(c => c.Order).ToList();
            foreach (var column in listColumns)
            {
                result1.Add(DataFormatsChar(column.Format));
            }
            return result1;
        }
        /// <summary>
        /// Reads the text after the first '.' as a decimal count and appends that many zeros to
        /// "#,##0.". Example: "N.2" splits into ["N","2"], the count is 2, and the result is
        /// "#,##0.00". Parts after a second dot are ignored. With no dot, a part TryToInt rejects,
        /// or a count of zero or less, the loop never assigns format and the empty string is
        /// returned.
        /// </summary>
        public static string DataFormatsChar(string columnFormat)
        {
            string fotmat1 = "#,##0.";
            string format = string.Empty;

            var format1 = columnFormat.Split('.');
            if (format1.Length > 1)
            {
                int decimalCount;

                if (Allabex.Utilities.Utils.TryToInt(format1[1], out decimalCount))
                {
                    for (int i = 0; i < decimalCount; i++)
                    {
                        fotmat1 = fotmat1.Insert(fotmat1.Length, "0");
                        format = fotmat1;
                    }
                }
            }

            return format;
        }

        /// <summary>
        /// The same five lists as GetColumnProperties, each converted to an array.
        /// </summary>
        public static List<string[]> GetColumnPropertiesList(List<PrintColumn> columns, DataTable data = null)
        {
            var tmp = GetColumnProperties(columns, data);
            return new List<string[]> { tmp[0].ToArray(), tmp[1].ToArray(), tmp[2].ToArray(), tmp[3].ToArray(), tmp[4].ToArray() };
        }

        // ReSharper disable once UnusedMethodReturnValue.Local
        private static string GetSqlQuery(string idcolumn, string tableName, string userid, string filter, string order)
        {
            // Selects all columns of tableName (alias t), inner-joined with the table named by
            // userid (alias t1o) on t1o.__idcolumn = t.idcolumn. Example: "id", "Docs", "u1" gives
            // "select  t.* from [Docs] t inner join [u1] t1o on t1o.__id=t.id ". Only the two
            // table names have ']' doubled for bracket quoting; idcolumn, filter and order are
            // inserted verbatim as SQL fragments.
            StringBuilder sb = new StringBuilder().AppendFormat("select  t.* from [{0}] t inner join [{1}] t1o on t1o.__{2}=t.{2} ", tableName?.Replace("]", "]]"), userid?.Replace("]", "]]"), idcolumn);

            if (!string.IsNullOrWhiteSpace(filter))
            {
                sb.AppendFormat(" where {0} ", filter);
            }
            if (!string.IsNullOrWhiteSpace(order))
            {
                sb.AppendFormat(" order by {0} ", order);
            }
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Works on the last header row of group 1 on the first page. If the first table has a
        /// __color column, every cell of that row gets the same nested IIF note formula that maps
        /// each distinct colour to '#format_bgcolor:&lt;value&gt;', falling back to ''. Then
        /// columnsColors, in the form "condition;color;col1,col2|...", collects conditions and
        /// colours per column name. Each entry needs at least three ';' parts.
        /// </summary>
        private static void AdjustTpLbyColumnsColors(TemplateClass tpl, string columnsColors, DataSet data)
        {
            var r1 = tpl.Pages[0].Groups[1].HeaderRows.Last();

            var r = data.Tables[0];

            if (r.Columns.Contains("__color"))
            {
                var cc = new List<string>();
                // Distinct non-empty __color values, in order of first appearance.
                for (int y = 0; y <= r.Rows.Count - 1; y++)
                    if (!Allabex.Core.WebNext.Models.Utils.Utils.IsStringEmpty(r.Rows[y]["__color"]) &&
                        !cc.Contains(r.Rows[y]["__color"].ToString()))
                        cc.Add(r.Rows[y]["__color"].ToString());

                foreach (var cell in r1.Cells)
                {
                    var c = cell.Value;
                    string sv = "''";
                    foreach (var index1 in cc)
                        sv = string.Format("IIF({{__color}}='{0}', '#format_bgcolor:{0}', {1})", index1, sv);
                    c.IsNoteFormula = true;
                    c.Note = sv;
                }
            }

            if (Allabex.Core.WebNext.Models.Utils.Utils.IsStringEmpty(columnsColors))
                return;

            var cls = columnsColors.Split('|');
            var dcs = new Dictionary<string, List<string>[]>();

            foreach (var cl in cls)
            {
                if (Allabex.Core.WebNext.Models.Utils.Utils.IsStringEmpty(cl)) continue;

                var clp = cl.Split(';');
                var cs = clp[2].Split(',');

                foreach (var c in cs)
                {
                    if (!dcs.ContainsKey(c)) dcs.Add(c, new []{ new List<string>(), new List<string>() });
                    dcs[c][0].Add(clp[0]);
                    dcs[c][1].Add(clp[1]);
                }
            }

            foreach (var dc in dcs)
            {
                Cell cellToPaint = null;
                // When several cells contain the {column} placeholder, the last one found is
                // painted.
                foreach (var cell in r1.Cells)
                    if (cell.Value.Text.IndexOf("{" + dc.Key + "}", StringComparison.Ordinal) > -1)
                        cellToPaint = cell.Value;

                if (cellToPaint == null)
                    continue;

                string sv = "''";

                var sls = dc.Value[0];
                var clrs = dc.Value[1];

                for (int p = 0; p < sls.Count; p++)
                    if (!Allabex.Core.WebNext.Models.Utils.Utils.IsStringEmpty(sls[p]))
                        sv = $"IIF({sls[p].Replace("column(", "{").Replace(")", "}").Replace("==", "=")}, '#format_bgcolor:{clrs[p]}', {sv})";

                // This replaces any __color formula set on the same cell above.
                cellToPaint.IsNoteFormula = true;
                cellToPaint.Note = sv;
            }
        }

        public static async Task<GeneratorResult> ReportGenerateAsync(UserSession user,
            ILogger logger,
            PrintOutcome po,
            Func<DataSet, List<IFunctionBase>, Generator> generatorFactory,
            IOptions<PrintConfig> printOptions,
            CancellationToken cancellationToken,
            ReportGeneratePing reportGeneratePing = null)
        {
            // Не обрабатывать, если статус генерации или файла шаблона - ошибка
            if (po.TaskArguments.InputErrorStatusCode != 0 || po.TaskArguments.InputGenerateStatusCode != 0)
            {
                // On early exit the first template's RTF text, if present, is written with
                // Encoding.Default to the user's report folder under the template name. That path
                // is returned as the only result. Status is InputGenerateStatusCode even when only
                // InputErrorStatusCode was non-zero.
                if (po.Templates[0].TemplateRTF != null)
                {
                    byte[] byteArray = Encoding.Default.GetBytes(po.Templates[0].TemplateRTF);
                    var pathPhisical = PathProvider.UserRepGenPhysical(user, po.Templates[0].Name);
                    await using FileStream file = File.Create(pathPhisical);
                    await file.WriteAsync(byteArray, 0, byteArray.Length, cancellationToken);

                    return new GeneratorResult
                    {
                        Status = po.TaskArguments.InputGenerateStatusCode,
                        Protocol = new Protocol { string.Empty },
                        Result = new List<string>(1) { pathPhisical },
                        Format = po.TaskArguments.ReportBaseParameters.ReportFormat,
                        PO = po
                    };
                }
                return new GeneratorResult
                {
                    Status = po.TaskArguments.InputGenerateStatusCode,
                    Protocol = new Protocol { string.Empty },
                    Format = po.TaskArguments.ReportBaseParameters.ReportFormat,
                    PO = po
                };
            }

            var phisPath = PathProvider.UserRepGenPhysical(user);
            var virtPath = PathProvider.UserRepGenVirtual(user);

            // The file name comes from FileName, then VariantName, then DocumentName, or is null.
            // Invalid characters are replaced and the name is cut to 80 characters; a
            // 100-character name keeps its first 80.
            string name = string.IsNullOrEmpty(po.TaskArguments.ReportBaseParameters.VariantName) ? po.TaskArguments.ReportBaseParameters.DocumentName : po.TaskArguments.ReportBaseParameters.VariantName;
            string defaultFileName = string.IsNullOrEmpty(po.TaskArguments.ReportBaseParameters.FileName) ? (string.IsNullOrEmpty(name) ? null : name) : po.TaskArguments.ReportBaseParameters.FileName;
            if (!string.IsNullOrEmpty(defaultFileName)) defaultFileName = UtilsFile.ReplaceInvalidCharacters(defaultFileName);
            if (defaultFileName?.Length > 80) {
                defaultFileName = defaultFileName.Substring(0, 80);
            }

            //Configure generator
            var generator = generatorFactory.Invoke(po.TaskArguments.ReportData.PrintDataSets.Nastr, null);

            // The factory receives the Nastr data set and a null function list.
            generator.DefaultFileName = defaultFileName;
            generator.Protocol = po.TaskArguments.InputProtocol;
            generator.CoreSettings.PathToModules = Path.Combine(printOptions.Value.CommonTemplatePath, "Modules");
            generator.ShowDateInStamp = po.TaskArguments.ReportData.ShowDateInStamp ?? false;
            generator.Gerbs = po.TaskArguments.ReportData.Gerbs;
            // Unsubscribing before subscribing keeps the ping handler attached at most once on
            // this generator.
            generator.ProgressPing -= reportGeneratePing;
            generator.ProgressPing += reportGeneratePing;

            // This check is outside the try, so cancellation here propagates as
            // OperationCanceledException instead of becoming a result.
            cancellationToken.ThrowIfCancellationRequested();

            try
            {
                // Запуск генерации
                var reportTask = new ReportTask(Guid.Empty) { ReportBaseParameters = { OutputDir = phisPath } };
                // The task carries an empty Guid and writes to the user's physical folder; the
                // virtual path is passed separately. The tuple yields the status, the result files
                // and the files to save.
                var (status, files, filesForSave) = await generator.GenerateAsync(po.TaskArguments, reportTask, virtPath,
                    true, user.ConnectionSettings, cancellationToken);

                // Inside the try, so a cancellation raised here is caught below and returned with
                // Exception status.
                cancellationToken.ThrowIfCancellationRequested();

                return new GeneratorResult
                {
                    Status = status,
                    Protocol = generator.Protocol,
                    Result = files,
                    ResultForSave = filesForSave,
                    Format = po.TaskArguments.ReportBaseParameters.ReportFormat,
                    PO = po,
                };
            }
            catch (Exception ex)
            {
                // Any exception from generation ends here. The result carries the exception and
                // format but no protocol or files.
                return new GeneratorResult
                {
                    Status = GenerateStatusEnum.Exception,
                    exception = ex,
                    Format = po.TaskArguments.ReportBaseParameters.ReportFormat,
                    PO = po,
                };
            }
        }

        // ReSharper disable once UnusedMember.Global
        public static async Task<DataSetResult> GetNameTemplateDoc(UserSession userSession, string docCode, IProxy<PrintAdapter> printProxy)
        {
             // The adapter result is returned only when its first table has more than one row;
             // otherwise the method returns null.
             var rse = await printProxy.ExecuteAsync(a => a.GetNameTemplateDocAsync(docCode, default));
             return rse?.Value?.Tables?.Count > 0 && rse.Value.Tables[0].Rows.Count > 1 ? rse : null;
        }

        //GetMKS temporary files location
        public static string GetMKSTempFolder()
        {
            return PathProvider.GetSpecialTempFolder("temp", "MRX");
        }
    }

    /// <summary>
    /// Result lists the generated file paths, or the written template path on early exit.
    /// ResultForSave is the generator's second file list. The exception is set only when generation
    /// throws. Message is a public field that this file never assigns.
    /// </summary>
    [Serializable]
    public class GeneratorResult
    {
        public List<string> Result { get; set; }
        public List<string> ResultForSave { get; set; }
        public Protocol Protocol { get; set; }
        public GenerateStatusEnum Status { get; set; }
        public ReportFormatEnum Format { get; set; }
        public Exception exception { get; set; }
        public string Message;
        public PrintOutcome PO { get; set; }
    }
}
