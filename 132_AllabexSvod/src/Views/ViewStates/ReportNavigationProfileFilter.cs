using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The filter of the report navigation a user's profile keeps: the last period chosen (the budget tree is read for its end).
    /// </summary>
    public class ReportNavigationProfileFilter
    {
        public Period PeriodEnd { get; set; }
    }
}
