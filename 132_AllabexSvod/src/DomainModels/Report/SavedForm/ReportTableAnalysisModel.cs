using System.Collections.Generic;
using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.Utils.Structures.ReportStruct;

namespace Allabex.Svod.DomainModels.Report.SavedForm
{
    /// <summary>
    /// The model of the analysis of a saved form (of a table, a row or a cell): the list of the records
    /// of the analysis, what it runs on, the description of the saved form, the tables of its form and
    /// whether the analysis found nothing.
    /// </summary>
    public class ReportTableAnalysisModel : BaseDictionaryModel
    {
        public ReportTableAnalysisModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
            Tables = new List<TableDescription>();
        }

        /// <summary>What the analysis was opened for.</summary>
        public new ReportTableAnalysisIdentifier OutcomeIdentifier => ((BaseModel)this).Identifier as ReportTableAnalysisIdentifier;

        /// <summary>What the analysis runs on.</summary>
        public ReportTableAnalysisIdentifier AnalysisContext => OutcomeIdentifier;

        /// <summary>The description of the saved form (CODE, NAME, BUDGET_*, ORGANIZATION_*, PERIOD_*, YEAR).</summary>
        public DataRow SavedFormDescription { get; set; }

        /// <summary>The tables of the form.</summary>
        public List<TableDescription> Tables { get; set; }

        public void Detail(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, int level, int rowLink)
        {
            throw new System.NotSupportedException("Where the rows of a consolidated report the analysis details a row into are read from is shown in no file.");
        }

        /// <summary>
        /// Keeps the row or group the user picked as what the analysis is opened for, before the outcome is read anew: the
        /// <see cref="AnalysisContext"/> the picks are written into is the model's identifier itself, so it holds them already.
        /// </summary>
        public void Store()
        {
        }

        /// <summary>The analysis found nothing.</summary>
        public bool IsAnalysisSuccess { get; set; }

        /// <summary>How the analysis is laid out on its Excel sheet under <paramref name="title"/>, with the columns <paramref name="visibleColumns"/> (null: all) and the print options <paramref name="options"/>.</summary>
        public Allabex.Svod.Utils.Utils.OfficeUtils.TableSheetProperties GetSheetProperties(string title, DataTable options, List<string> visibleColumns)
        {
            throw new System.NotSupportedException("The layout of the analysis' Excel sheet is shown in no part");
        }

        /// <summary>The table of the analysis to print with the options <paramref name="options"/> on a sheet laid out by <paramref name="sheetProperties"/>.</summary>
        public DataTable GetPrintTable(DataTable options, Allabex.Svod.Utils.Utils.OfficeUtils.TableSheetProperties sheetProperties)
        {
            throw new System.NotSupportedException("The table of the analysis to print is shown in no part");
        }
    }
}
