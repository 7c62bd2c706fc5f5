using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Report.ReportCalculations
{
    /// <summary>
    /// The model of the report calculations: the screen of a control sums check (what it was opened
    /// for) and the calculations over saved forms (totals, autofill, consolidation) the screens start.
    /// </summary>
    public class ReportCalculationsModel : ISimpleModel
    {
        private const string CALCULATION_NOT_KNOWN = "Расчет выполняется процедурой сервера, которую не называет ни один файл";

        public ReportCalculationsModel()
        {
        }

        public ReportCalculationsModel(ReportCalculationsIdentifier identifier)
        {
            OriginalIdentifier = identifier;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the screen was opened for.</summary>
        public ReportCalculationsIdentifier OriginalIdentifier { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>Calculates the totals of the saved forms of <paramref name="identifier"/> (<paramref name="ticketID"/>: the call the server reports progress under).</summary>
        public static ReportClientCalculationsAdapter.SavedFormCalculationResult CalculateSavedFormsResults(IBackgroundHandler bgHandler, SavedFormCalculationContext identifier, string ticketID = null)
        {
            throw new System.NotSupportedException(CALCULATION_NOT_KNOWN);
        }

        /// <summary>Calculates the totals of the saved forms on the server.</summary>
        public static ReportClientCalculationsAdapter.SavedFormCalculationResult CalculateSavedFormsResultsByServer(IBackgroundHandler bgHandler, SavedFormCalculationContext identifier)
        {
            throw new System.NotSupportedException(CALCULATION_NOT_KNOWN);
        }

        /// <summary>Calculates the totals of the saved forms on the client.</summary>
        public static ReportClientCalculationsAdapter.SavedFormCalculationResult CalculateSavedFormsResultsByClient(IBackgroundHandler bgHandler, SavedFormCalculationContext identifier)
        {
            throw new System.NotSupportedException(CALCULATION_NOT_KNOWN);
        }

        /// <summary>Fills the saved forms from the data of other reports; the table of messages and the protocol.</summary>
        public static SvodSaveResult AutoFill(IBackgroundHandler bgHandler, SavedFormAutoFillContext context)
        {
            throw new System.NotSupportedException(CALCULATION_NOT_KNOWN);
        }

        /// <summary>Creates the saved forms of the rows <paramref name="dictList"/> (in their data sources) and fills them.</summary>
        public static SvodSaveResult CreateAndAutofill(IBackgroundHandler bgHandler, SerializableDictionary<int, DataSource> dataSources, DictionaryList dictList)
        {
            throw new System.NotSupportedException(CALCULATION_NOT_KNOWN);
        }

        /// <summary>Sums the data of the subordinate reports into the saved forms; the table of messages.</summary>
        public static SvodSaveResult Consolidate(IBackgroundHandler bgHandler, SavedFormConsolidationContext context)
        {
            throw new System.NotSupportedException(CALCULATION_NOT_KNOWN);
        }

        /// <summary>Calculates the totals of the saved forms <paramref name="savedFormLinks"/> (their tables <paramref name="tableLinks"/>; null: all tables).</summary>
        public ReportCalculationsResult CalculateResults(IBackgroundHandler bgHandler, List<int> savedFormLinks, List<int> tableLinks)
        {
            throw new System.NotSupportedException(CALCULATION_NOT_KNOWN);
        }

        /// <summary>Fills the saved forms <paramref name="savedFormLinks"/> by the groups of rules <paramref name="groupLinks"/> (<paramref name="clearForm"/>: cleared first; <paramref name="calcTotal"/>: totals calculated after); the table of messages.</summary>
        public SvodSaveResult AutoFill(List<int> savedFormLinks, List<int> groupLinks, bool clearForm, bool calcTotal)
        {
            throw new System.NotSupportedException(CALCULATION_NOT_KNOWN);
        }

        /// <summary>Sums the data of the subordinate reports into the saved forms <paramref name="savedFormLinks"/> by the rules <paramref name="ruleLinks"/>.</summary>
        public SvodSaveResult Consolidate(List<int> savedFormLinks, List<int> ruleLinks)
        {
            throw new System.NotSupportedException(CALCULATION_NOT_KNOWN);
        }

        /// <summary>Builds the summary (svod) of the kind <paramref name="svodType"/> of the forms, tables, columns and budgets named, for the period, into <paramref name="savedFormLink"/> or new saved forms.</summary>
        public SvodSaveResult Svod(ReportSvodType svodType, List<int> savedFormLinks, List<int> formLinks, List<int> tableLinks, List<int> columnLinks,
            List<int> budgetLinks, DataTable attributes, int year, int periodType, int periodNumber, bool calculateResults, int? savedFormLink,
            bool overwrite, int? changeStatusNastr)
        {
            throw new System.NotSupportedException(CALCULATION_NOT_KNOWN);
        }

        /// <summary>The protocol (HTML) of the last calculation <see cref="GetData"/> made.</summary>
        public string FullProtocol { get; private set; }

        /// <summary>Makes the calculation the model was opened for (a check of the control sums of its identifier) and keeps its protocol.</summary>
        public void GetData()
        {
            throw new System.NotSupportedException(CALCULATION_NOT_KNOWN);
        }

        /// <summary>Creates the saved forms of the rows <paramref name="dictList"/> (in the model's data source) and fills them.</summary>
        public SvodSaveResult CreateAndAutofill(DictionaryList dictList)
        {
            throw new System.NotSupportedException(CALCULATION_NOT_KNOWN);
        }
    }
}
