/*
 * Runs a report comparison against an uploaded file as a long task. CompareReport first settles
 * the template and cleans the file name. CompareReport2Async then keeps the token folder inside
 * the uploads root and finds files matching the name. It restores the outcome, loads the compare
 * settings from the budget print model, checks the file extension against their mask and runs the
 * comparison. The first resulting print outcome goes to LongPrint; with none, the HTML result is
 * returned as a completed task.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using Allabex.WebNext.Reports.Providers;
using Allabex.WebNext.Core.ServicesLong;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.Core.Identifiers;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Reports.DomainObjects;
using Allabex.WebNext.Core;
using Allabex.Reports.DomainModels;
using Allabex.WebNext.Core.UserSettings;
using Microsoft.Extensions.Logging;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core;
using Allabex.WebNext.Budget;
using Allabex.WebNext.Budget.Providers;
using Allabex.Core.DomainObjects;
using Allabex.Budget.DomainModels.Report;
using System.Web;
using Allabex.Archiver;
using System.Text.RegularExpressions;
using System.IO;
using System.Linq;
using Allabex.DbClient.DbCommandParameters;

namespace Allabex.WebNext.Budget.Models
{
    public class ReportCompareProvider : BasePrintLongProvider
    {
        /// <summary>
        /// Resolved per data source to get the budget print model that loads the compare settings
        /// and performs the comparison.
        /// </summary>
        private readonly ModelProvider<BudgetPrintModel> m_budgetPrintModelProvider;

        public ReportCompareProvider(
            ILongTaskRunner longTaskRunner,
            PrintAdapter printAdapter,
            ReportAdapter reportAdapter,
            ReportSignListAdapter reportSignListAdapter,
            IDomainProxy domainProxy,
            BusinessPeriodProvider businessPeriodProvider,
            ModelProvider<Allabex.Reports.DomainModels.ReportManagerModel> modelProviderReportManager,
            IUserSessionAccessor userSessionAccessor,
            ILoggerFactory loggerFactory,
            ModelProvider<BudgetPrintModel> budgetPrintModelProvider)
            : base(longTaskRunner, printAdapter, reportAdapter, reportSignListAdapter, domainProxy, businessPeriodProvider, modelProviderReportManager, userSessionAccessor, loggerFactory)
        {
            this.m_budgetPrintModelProvider = budgetPrintModelProvider;
        }

        public async Task<LongTaskInfo> CompareReport(
          ReportOutcome outcome,
          ReportIdentifier identifier,
          string childCode,
          string shablon,
          string token,
          string file,
          CancellationToken cancellationToken = default(CancellationToken))
        {
            var user = UserSession;
            if (Utils.IsStringEmpty(shablon))
            {
                PrintOutcome shablons = await GetNameShablons(outcome);
                // With more than one template row the task completes at once, returning the token
                // and the template list instead of comparing. With one row or a null DataTemplate,
                // the first template name is used.
                if (shablons.DataTemplate?.Tables[0].Rows.Count > 1)
                {
                    return new LongTaskInfo()
                    {
                        Completed = true,
                        Result = new object[2]
                        {
                        token,
                        shablons
                        }
                    };
                }
                else
                    shablon = shablons.Templates[0].Name;
            }

            // Cleaned before it serves as the search pattern for Directory.GetFiles and as the
            // name whose extension is checked.
            file = UtilsFile.ReplaceInvalidCharacters(file);

            return await CompareReport2Async(user, token, file, outcome, identifier, shablon, outcome.VariantName, childCode, cancellationToken);
        }

        private async Task<LongTaskInfo> CompareReport2Async(UserSession user, string token, string file, ReportOutcome outcome, ReportIdentifier identifier, string shablon, string title, string childCode, CancellationToken cancellationToken = default(CancellationToken))
        {
            ReportCompare reportCompare;
            // Both paths are made absolute so that any ".." segments in token are resolved before
            // the containment check.
            string uploadsRoot = Path.GetFullPath(PathProvider.GetCommonPhysicalToUploads());
            string path = Path.GetFullPath(Path.Combine(uploadsRoot, token));
            if (!IsWithinFolder(path, uploadsRoot))
            {
                return new LongTaskInfo()
                {
                    Result = new { IsException = true, Type = "FileNotFoundException", File = file }
                };
            }
            // Because file is a search pattern, several files can match, and all of them are
            // passed to the comparison.
            string[] files = Directory.GetFiles(path, file);
            if (files.Length == 0)
            {
                return new LongTaskInfo()
                {
                    Result = new { IsException = true, Type = "FileNotFoundException", File = file }
                };
            }
            // Restored first because its ReportControls supply the object code for the settings
            // request and are passed to the settings query.
            outcome = await RestoreOutcomeAsync(outcome, identifier, null, cancellationToken);
            var nastrReport = new ReportCompare { ObjCode = outcome.ReportControls.Code, ChildCode = childCode, ByOneFile = true};
            var model = m_budgetPrintModelProvider.ResolveModel(user.DataSource);
            Tuple<ReportCompare> tp = await model.GetNastrCompareReportAsync(nastrReport, outcome.ReportControls, cancellationToken);
            reportCompare = tp.Item1;
            // An empty mask skips the extension check entirely; otherwise archive extensions are
            // appended so archived uploads also pass.
            if (!string.IsNullOrEmpty(reportCompare.FileMask))
            {
                reportCompare.FileMask += ";*.zip;*.7z;*.rar;*.arj";
                string[] masks = reportCompare.FileMask.Split(';');
                bool match = false;
                // Each mask becomes a regex: "." is literal, "*" is ".*", "?" is one char; both
                // sides are upper-cased. The pattern is anchored, so "*.xml" does not match
                // ".XMLX".
                foreach (Match matchExt in masks.Select(mask => Regex.Match(Path.GetExtension(file).ToUpper(), "^" + mask.ToUpper()
                    .Replace(".", "[.]").Replace("*", ".*").Replace("?", ".") + "$")))
                {
                    // Stops at the first mask that matches. Example: for "data.zip" the extension
                    // is ".ZIP", and the appended "*.zip" becomes "^.*[.]ZIP$", which matches.
                    match = matchExt.Success;
                    if (match)
                        break;
                }
                // A mismatch ends the task as completed, returning the file and the full mask,
                // including the appended archive entries.
                if (!match)
                {
                    return new LongTaskInfo()
                    {
                        Completed = true,
                        Result = new { Type = "FileFormatException", File = file, Mask = reportCompare.FileMask }
                    };
                }
            }

            var (outcomes, htmlResult) = await model.CompareReportWebAsync(reportCompare, files, shablon, title, cancellationToken);
            // Only the first print outcome is printed, with the session user and the current
            // business period filled into the print parameters.
            if (outcomes != null && outcomes.Count > 0)
            {
                PrintOutcome printOutcome = outcomes[0];
                var businessPeriod = await base.BusinessPeriodProvider.GetBusinessPeriodAsync(cancellationToken);
                PrintServiceParam psm = new PrintServiceParam(Allabex.Reports.DomainObjects.ReportManager.Enums.PrintTypeEnum.Extract, UserSession.DataSource)
                {
                    UserId = UserSession.Id,
                    UserName = UserSession.Name,
                    PrintOutcome = printOutcome,
                    BusinessPeriod = businessPeriod,
                    Flags = { DeleteBooks = true }
                };
                // A print list switches the print type from Extract to BigReport.
                if (printOutcome.TaskArguments.IsPrintList)
                    psm.PrintType = Allabex.Reports.DomainObjects.ReportManager.Enums.PrintTypeEnum.BigReport;
                // The parameters are created when absent so that OutputDir can be set to the
                // user's report output folder.
                printOutcome.TaskArguments.ReportBaseParameters ??= new Allabex.Reports.DomainObjects.ReportManager.ReportTaskParameters();
                printOutcome.TaskArguments.ReportBaseParameters.OutputDir = PathProvider.UserRepGenPhysical(user, Logger);

                return LongPrint(psm, false);
            }

            return new LongTaskInfo()
            {
                Completed = true,
                Result = new { htmlResult }
            };
        }

        /// <summary>
        /// Compares ordinally, so case-sensitively, after trimming trailing separators, and accepts
        /// the folder itself or anything beneath it. The separator appended to root rejects
        /// siblings that share a prefix: with root "/up", "/upload" fails but "/up/a" passes.
        /// </summary>
        private static bool IsWithinFolder(string path, string folder)
        {
            string root = Path.TrimEndingDirectorySeparator(folder);
            string target = Path.TrimEndingDirectorySeparator(path);
            return string.Equals(target, root, StringComparison.Ordinal)
                || target.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal);
        }

    }
}
