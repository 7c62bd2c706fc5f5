/*
 * Compares a file uploaded by the user with a budget report and passes the comparison result to
 * the long-running print service. CompareReport settles which shablon to use, sometimes handing
 * that choice back to the caller, then cleans the file name and delegates to CompareReport2Async.
 * That method finds the upload in the token's folder, restores the report outcome, loads the
 * comparison settings and rejects files whose extension fails the configured mask. It then runs
 * the comparison and, when that yields print outcomes, starts a print job for the first one, using
 * the current user session for data source, user and output folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Providers;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.Core.WebNext.Services.Long;
using Allabex.Budget.DomainModels.Report;
using Allabex.Budget.DomainObjects.Enums;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.AbstractDomainObjects;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.Reports.DomainObjects.ReportManager.Enums;
using Allabex.WebNext.Reports.Providers;

namespace Allabex.WebNext.Budget.Providers
{
    public class ReportCompareProvider
    {
        #region Fields

        private readonly IUserSessionAccessor _userSessionAccessor;
        private readonly IPrintProvider _printProvider;
        private readonly BasePrintProvider _basePrintProvider;
        private readonly BasePrintDataProvider _basePrintDataProvider;
        private readonly BusinessPeriodProvider _businessPeriodProvider;
        private readonly ModelProvider<BudgetPrintModel> _budgetPrintModelProvider;

        #endregion

        #region Constructors

        public ReportCompareProvider(IUserSessionAccessor userSessionAccessor, IPrintProvider printProvider, BasePrintProvider basePrintProvider, BasePrintDataProvider basePrintDataProvider, BusinessPeriodProvider businessPeriodProvider, ModelProvider<BudgetPrintModel> budgetPrintModelProvider)
        {
            _userSessionAccessor = userSessionAccessor;
            _printProvider = printProvider;
            _basePrintProvider = basePrintProvider;
            _basePrintDataProvider = basePrintDataProvider;
            _businessPeriodProvider = businessPeriodProvider;
            _budgetPrintModelProvider = budgetPrintModelProvider;
        }

        #endregion

        #region Properties

        private UserSession UserSession => _userSessionAccessor.UserSession;

        #endregion

        #region Methods

        /// <summary>
        /// Returns a completed LongTaskInfo holding the token and the shablon list when the caller
        /// has to pick one; otherwise returns whatever CompareReport2Async produces.
        /// </summary>
        public async Task<LongTaskInfo> CompareReport(ReportOutcome outcome, ReportIdentifier identifier, string childCode, string shablon, string token, string file, CancellationToken cancellationToken = default)
        {
            if (shablon.IsStringEmpty())
            {
                var shablons = await _basePrintProvider.GetNameShablons(outcome);
                // More than one row in the first table means several choices exist, so the caller
                // is asked instead of picking one; with one row, or with no DataTemplate, the
                // first entry of Templates is used.
                if (shablons.DataTemplate?.Tables[0].Rows.Count > 1)
                {
                    return new LongTaskInfo{ Completed = true, Result = new object[] { token, shablons } };
                }
                shablon = shablons.Templates[0].Name;
            }

            // The name is cleaned here because it later becomes the search pattern inside the
            // upload folder.
            file = UtilsFile.ReplaceInvalidCharacters(file);
            return await CompareReport2Async(token, file, outcome, identifier, shablon, outcome.VariantName, childCode, cancellationToken);
        }

        private async Task<LongTaskInfo> CompareReport2Async(string token, string file,
            ReportOutcome outcome, ReportIdentifier identifier,
            string shablon, string title, string childCode, CancellationToken cancellationToken = default)
        {
            // Uploads are kept per token, so this must be the same token that was used when the
            // file was uploaded.
            var path = Path.Combine(PathProvider.GetCommonPhysicalToUploads(), token);
            // GetFiles treats the name as a search pattern, and every matching path is passed on
            // to the comparison.
            var files = Directory.GetFiles(path, file);
            if (files.Length == 0)
            {
                return new LongTaskInfo { Result = new { error = true, exception = "FileNotFoundException", file } };
            }

            // The outcome is restored first because its ReportControls supply the object code and
            // the input for loading the comparison settings.
            var reportOutcome = await _basePrintDataProvider.RestoreOutcomeAsync(outcome, identifier, null, cancellationToken);
            var reportCompare = new ReportCompare
            {
                ObjCode = reportOutcome.ReportControls.Code,
                ChildCode = childCode,
                ByOneFile = true
            };
             
            var model = _budgetPrintModelProvider.ResolveModel(UserSession.DataSource, cancellationToken: cancellationToken);
            var reportCompareTuple = await model.GetNastrCompareReportAsync(reportCompare, reportOutcome.ReportControls, cancellationToken);
            // Only Item1 of the tuple is used, and the returned ReportCompare replaces the locally
            // built one.
            reportCompare = reportCompareTuple.Item1;

            // An empty mask skips the extension check entirely.
            if (!string.IsNullOrEmpty(reportCompare.FileMask))
            {
                reportCompare.FileMask += ";*.zip;*.7z;*.rar;*.arj"; //некоторые расширения должны быть доступны всегда, так как архив может не содержать файлов со всеми указанными расширениями
                var masks = reportCompare.FileMask.Split(';');
                bool match = false;
                // Each mask becomes an anchored pattern matched against the upper-cased extension,
                // dot included; for example "*.xls" becomes ^.*[.]XLS$, which accepts ".xls" but
                // rejects ".xlsx".
                foreach (var matchExt in masks.Select(mask => Regex.Match(Path.GetExtension(file).ToUpper(), "^" + mask.ToUpper().Replace(".", "[.]").Replace("*", ".*").Replace("?", ".") + "$")))
                {
                    // The variable holds only the latest result, but the break stops at the first
                    // success, so it ends true exactly when some mask fits.
                    match = matchExt.Success;
                    if (match)
                    {
                        break;
                    }
                }
                if (!match)
                {
                    return new LongTaskInfo { Completed = true, Result = new { exception = "FileFormatException", file, fileMask = reportCompare.FileMask } };
                }
            }

            var (outcomes, htmlResult) = await model.CompareReportWebAsync(reportCompare, files, shablon, title, cancellationToken);
            // A null or empty outcome list means there is nothing to print, so only the HTML from
            // the comparison is returned.
            if (!(outcomes?.Count > 0))
            {
                return new LongTaskInfo {Completed = true, Result = new { htmlResult }};
            }
            var printOutcome = outcomes[0];

            var businessPeriod = await _businessPeriodProvider.GetBusinessPeriodAsync(cancellationToken);
            // The job starts as a Kds print with DeleteBooks set, bound to the current user and
            // business period.
            var psm = new PrintServiceParam(PrintTypeEnum.Kds, UserSession.DataSource)
            {
                UserId = UserSession.Id,
                UserName = UserSession.Name,
                PrintOutcome = printOutcome,
                BusinessPeriod = businessPeriod,
                Flags = { DeleteBooks = true }
            };

            // Print lists are sent as Ftp instead of Kds.
            if (printOutcome.TaskArguments.IsPrintList)
            {
                psm.PrintType = PrintTypeEnum.Ftp;
            }

            // The parameters are created when missing so that OutputDir can be set, which sends
            // output to the user's report folder.
            printOutcome.TaskArguments.ReportBaseParameters ??= new ReportTaskParameters();
            printOutcome.TaskArguments.ReportBaseParameters.OutputDir = PathProvider.UserRepGenPhysical(UserSession); 
            return await _printProvider.LongPrint(psm, title, false, cancellationToken);
        }

        #endregion
    }
}
