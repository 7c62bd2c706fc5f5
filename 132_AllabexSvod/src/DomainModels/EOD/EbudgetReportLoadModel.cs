using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The model of the list of the organisations and budgets whose reports are loaded from the
    /// Electronic Budget: the records of its entity (EB_DICT_REPORTS, the navigator's code: it opens the list by no entity) with
    /// the organisation and the budget picked for each (dbo.eb_dict_reports_get, written by dbo.eb_dict_reports_save).
    /// </summary>
    [Allabex.Core.DomainControllers.Abstract.KnownEntityID("EB_DICT_REPORTS")]
    public class EbudgetReportLoadModel : BaseDictionaryModel
    {
        public EbudgetReportLoadModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.eb_dict_reports_get";
            return identifier;
        }

        protected override string SaveProcedure => "dbo.eb_dict_reports_save";

        /// <summary>The records read (the data set of the list).</summary>
        public DataSet DataSet => LocalDbOutcome?.Data;

        /// <summary>A new record added to the list (null: no list read).</summary>
        public DataRow CreateNewRecord()
        {
            if (Data == null)
                return null;
            var row = Data.NewRow();
            Data.Rows.Add(row);
            return row;
        }

        /// <summary>Reads the list (the organisations and budgets, the forms and their templates).</summary>
        public Task BuildAsync(object buildParameters = null, CancellationToken cancellationToken = default)
        {
            return ReloadAsync(Identifier, cancellationToken);
        }

        /// <summary>
        /// Prepares the list for a load of the kind <paramref name="loadType"/>. What the list holds for
        /// each kind is shown in no part, so it refuses.
        /// </summary>
        public Task InitializeAsync(EbudgetReportLoadType loadType, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException("The preparation of the Electronic Budget load list (" + loadType + ") is shown in no part");
        }

        /// <summary>
        /// Loads the reports of the rows checked for the periods ending the day before each of
        /// <paramref name="periodsEnds"/>. The Electronic Budget's exchange is shown in no part, so it refuses.
        /// </summary>
        public Task<TaskState> LoadReportsFromEBAsync(List<DateTime> periodsEnds, EbudgetReportLoadType loadType, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException("The load of the reports from the Electronic Budget is shown in no part");
        }

        /// <summary>
        /// Loads the new versions of the reports of the OKTMO and registry code for the period ending the day
        /// before <paramref name="period"/>. The Electronic Budget's exchange is shown in no part, so it refuses.
        /// </summary>
        public Task<TaskState> LoadReportsVersionFromEBAsync(DateTime period, string oktmo, string codeReestr, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException("The load of the report versions from the Electronic Budget is shown in no part");
        }

        /// <summary>
        /// Tells by mail of the versions loaded for the row's OKTMO and the period. Whom and what it sends is
        /// shown in no part, so it refuses.
        /// </summary>
        public Task SendMailAsync(DataRow oktmoRow, DateTime period, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException("The mail about the report versions loaded from the Electronic Budget is shown in no part");
        }
    }
}
