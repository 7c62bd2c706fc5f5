/*
 * Exports a report once per linked document, or once from its settings alone when there are none,
 * and builds an HTML protocol of the resulting files. ReadControls turns the caller's controls
 * into a report code, settings and document links. For each link the print provider yields the
 * print data, and a generator from the injected factory writes the files into the output folder.
 * Each file is recorded under a fresh guid in the result, and failures are collected as encoded
 * error lines instead of stopping the loop.
 */
using System.Data;
using System.Net;
using System.Text;
using Allabex.Calculator.Functions;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.Multithreading;
using Allabex.Core.ReportGenerator.Base;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.WebNext.Reports.Providers;

namespace Allabex.Reports.DomainModels
{
    /// <summary>
    /// The batch export of a report: its print made once per correspondent, that is per document it is
    /// made for (the documents of a layout variant, DocLinks; a report of settings alone is one print),
    /// each into its own file in the output folder. The protocol links each file by a guid
    /// (ProtocolGuidFilesMap); a document whose print fails gets its error in the protocol.
    /// </summary>
    public class BatchExportModel : BaseModel
    {
        /// <summary>
        /// Supplies the print outcome (status, data sets and base parameters) for each document.
        /// </summary>
        private readonly BasePrintLegacyProvider m_printProvider;
        /// <summary>
        /// Builds a generator from a data set and a function list; the loop passes the print's
        /// Nastr set and a null list.
        /// </summary>
        private readonly Func<DataSet, List<IFunctionBase>, Generator> m_generatorFactory;

        public BatchExportModel(BaseModelDeps baseModelDeps, BasePrintLegacyProvider printProvider, Func<DataSet, List<IFunctionBase>, Generator> generatorFactory)
            : base(baseModelDeps)
        {
            m_printProvider = printProvider;
            m_generatorFactory = generatorFactory;
        }

        /// <summary>
        /// Exports the report of the controls (a report's <see cref="DomainObjects.Report.ReportControls"/> or a
        /// layout variant's <see cref="ReportObjectUser"/>) in the format (the template's own by default).
        /// </summary>
        public async Task<BatchExportPrimaryService> BatchExportManualAsync(object controls, string title, string variantName, string outputDirectory,
            ReportFormatEnum reportFormat = ReportFormatEnum.None, IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
        {
            // Throws for controls of an unknown type before any result is built.
            var (objCode, settings, links) = ReadControls(controls);
            var result = new BatchExportPrimaryService
            {
                Code = objCode,
                ObjCode = objCode,
                ReporName = string.IsNullOrEmpty(title) ? objCode : title,
                ReportDateInfo = DateTime.Now.ToString("dd.MM.yyyy HH:mm")
            };
            var rows = new StringBuilder();
            var errors = new StringBuilder();
            // A single null entry stands for one print without a document, so a settings-only
            // report still yields one pass.
            var batch = links.Count == 0 ? new List<string> { null } : links;
            for (var i = 0; i < batch.Count; i++)
            {
                var link = batch[i];
                // Reported before each print with integer division, so three documents give 0, 33
                // and 66; 100 is never reported here.
                progress?.Report(new ProgressInfo(link ?? result.ReporName) { Percent = 100 * i / batch.Count });
                var po = await m_printProvider.GetPrintOutcomeAsync(new ShablonNameArgs { ObjCode = objCode, Title = result.ReporName },
                    link == null ? new List<string[]>() : [[link]], settings, null, cancellationToken: cancellationToken).ConfigureAwait(false);
                // Either a non-Ok status or a nonzero error code counts as failure; the document's
                // error text is HTML-encoded into the protocol and the loop moves on to the next
                // document.
                if (po.TaskArguments.InputGenerateStatusCode != GenerateStatusEnum.Ok || po.TaskArguments.InputErrorStatusCode != 0)
                {
                    errors.Append(WebUtility.HtmlEncode($"{link ?? result.ReporName}: {po.TaskArguments.InputErrorText}")).Append("<br/>");
                    continue;
                }

                var parameters = po.TaskArguments.ReportBaseParameters;
                // With None, the format stays whatever the template's parameters already hold.
                if (reportFormat != ReportFormatEnum.None)
                    parameters.ReportFormat = reportFormat;
                var generator = m_generatorFactory(po.TaskArguments.ReportData.PrintDataSets.Nastr, null);
                // The report name alone, or name and link joined by an underscore, so report "Act"
                // and link "42" give "Act_42" before invalid characters are replaced.
                generator.DefaultFileName = Allabex.Core.WebNext.Models.Utils.UtilsFile.ReplaceInvalidCharacters(link == null ? result.ReporName : $"{result.ReporName}_{link}");
                // Only the output folder is set on this task, so every generated file lands in
                // outputDirectory.
                var task = new ReportTask(Guid.Empty) { ReportBaseParameters = { OutputDir = outputDirectory } };
                // The third returned value is not used; a non-Ok status sends the generator's
                // protocol lines, joined by "; ", to the errors.
                var (status, files, _) = await generator.GenerateAsync(po.TaskArguments, task, string.Empty, false, DataSource?.ConnectionSettings, cancellationToken).ConfigureAwait(false);
                if (status != GenerateStatusEnum.Ok)
                {
                    errors.Append(WebUtility.HtmlEncode($"{link ?? result.ReporName}: {string.Join("; ", generator.Protocol)}")).Append("<br/>");
                    continue;
                }

                // Falls back to the link, then the report name, when the data has no correspondent
                // name.
                var corrSName = CorrespondentName(po.TaskArguments.ReportData.PrintDataSets.Data) ?? link ?? result.ReporName;
                foreach (var file in files)
                {
                    // Each file gets its own guid, and the protocol's links carry that guid and
                    // the file's name, not its path.
                    var guid = Guid.NewGuid().ToString();
                    result.ProtocolGuidFilesMap[guid] = file;
                    result.FileInfoCorrBcorr.Add(new ResultFileForSave
                    {
                        FileName = file,
                        DocumentCode = objCode,
                        DocumentName = result.ReporName,
                        Note = result.ReporName,
                        CorrSName = corrSName,
                        VariantName = variantName,
                        CorrBcorrFields = link == null ? null : new Dictionary<string, List<object>> { ["link1"] = [link] }
                    });
                    // Encoded once and used both inside the link attribute and as its visible
                    // text.
                    var name = WebUtility.HtmlEncode(Path.GetFileName(file));
                    rows.Append($"<tr class='pr-g-tb__r'><td class='pr-g-tb__c'><a href=\"#Meta.Report.OpenBatchFile(fileGuid='{guid}',fileName='{name}')\">{name}</a></td><td class='pr-g-tb__c'>{WebUtility.HtmlEncode(corrSName)}</td></tr>");
                }
            }

            // The error paragraph is added only when at least one document failed; the table is
            // still emitted even if it has no rows.
            result.Protocol = HtmlProtocolMaker.GetHeader() + "<table class='protocol-grid-table'>" + rows + "</table>"
                + (errors.Length > 0 ? "<p class='protocol-error'>" + errors + "</p>" : string.Empty) + "</body></html>";
            return result;
        }

        /// <summary>
        /// The same export in the template's own format, for the files to be saved to the document storage.
        /// </summary>
        public Task<BatchExportPrimaryService> BatchExportManualPrimaryServiceAsync(object controls, string title, string variantName, string outputDirectory,
            CancellationToken cancellationToken = default) =>
            BatchExportManualAsync(controls, title, variantName, outputDirectory, ReportFormatEnum.None, null, cancellationToken);

        /// <summary>
        /// The report object, its settings and the documents the controls name.
        /// </summary>
        private static (string ObjCode, SerializableStringDictionary Settings, List<string> Links) ReadControls(object controls)
        {
            // Filled from whichever control type is given and returned with the report code.
            var settings = new SerializableStringDictionary();
            switch (controls)
            {
                case ReportObjectUser user:
                    // Null parameters leave the settings empty.
                    foreach (var (code, value) in user.Parameters ?? new Dictionary<string, string>())
                        settings[code] = value;
                    // The variant's code is preferred over the user's own; null or empty links are
                    // dropped, so a list of only blanks becomes one settings-only print.
                    return (user.Variant?.Code ?? user.Code, settings, (user.DocLinks ?? []).Where(l => !string.IsNullOrEmpty(l)).ToList());
                case DomainObjects.Report.ReportControls reportControls:
                    // Common controls are copied first, then system controls, keyed by control
                    // code.
                    foreach (var control in reportControls.ListCommonControls.Concat(reportControls.ListSystemControls))
                        settings[control.Code] = control.Value;
                    // Report controls name no documents, so the export is a single print.
                    return (reportControls.Code, settings, []);
                default:
                    // Any other object, null included, is rejected with this message.
                    throw new Allabex.Core.Exceptions.SoftException("Не заданы настройки отчета");
            }
        }

        /// <summary>
        /// The correspondent's short name (CORR_SNAME) of the first row of the print's data; null when it has none.
        /// </summary>
        private static string CorrespondentName(DataSet data)
        {
            // A null data set or one without tables gives no table, since the lifted comparison is
            // then false.
            var table = data?.Tables.Count > 0 ? data.Tables[0] : null;
            // Only the first row is read; a DBNull value converts to an empty string, not null, so
            // it stops the fallback to the link.
            return table != null && table.Columns.Contains("corr_sname") && table.Rows.Count > 0 ? Convert.ToString(table.Rows[0]["corr_sname"]) : null;
        }
    }
}
