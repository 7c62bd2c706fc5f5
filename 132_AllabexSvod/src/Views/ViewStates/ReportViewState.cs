/*
 * The report a view opens: its form, budget and organisation as links, codes and names, the period
 * fields, an InputModeCreate flag and the attribute values.
 */
using Allabex.Core.Collections;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the report view opens with.
    /// </summary>
    public class ReportViewState : IViewState
    {
        public bool InputModeCreate { get; set; }

        public int FormLink { get; set; }

        public int BudgetLink { get; set; }

        public int OrganizationLink { get; set; }

        public string BudgetCode { get; set; }

        public string BudgetName { get; set; }

        /// <summary>
        /// This and the other two nullable links can be null, unlike the int links above, which
        /// read 0 when never set.
        /// </summary>
        public int? BudgetTypeLink { get; set; }

        public string OrganizationCode { get; set; }

        public string OrganizationName { get; set; }

        public object OrganizationNameShort { get; set; }

        public string FormCode { get; set; }

        public int? TableLink { get; set; }

        public int? BudgetHierarchyLink { get; set; }

        public object SvodType { get; set; }

        public int PeriodType { get; set; }

        public int PeriodNumber { get; set; }

        public int Year { get; set; }

        /// <summary>
        /// Never set, this is DateTime.MinValue.
        /// </summary>
        public DateTime FormBeginDate { get; set; }

        public int StructId { get; set; }

        public object Copyright { get; set; }

        /// <summary>The values of the form's attributes the new report is created with.</summary>
        public SerializableDictionary<string> Attributes { get; set; }
    }
}
