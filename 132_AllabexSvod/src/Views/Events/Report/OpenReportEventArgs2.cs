/*
 * Carries a view's request to open a report to its presenter: the model it came from, the chosen
 * row, the saved form and table links, and the filter state, all settable after construction.
 */
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.Views.Events.Report
{
    /// <summary>
    /// Data of the view's open report 2 request.
    /// </summary>
    public class OpenReportEventArgs2 : EventArgs
    {
        /// <summary>
        /// Only the model is set here; every other property keeps its type's default (null, false
        /// or zero) until the sender assigns it.
        /// </summary>
        public OpenReportEventArgs2(object model)
        {
            Model = model;
        }

        public object Row { get; set; }

        public bool Exclusive { get; set; }

        public int SavedFormLink { get; set; }

        public object AfterPackParametersMethod { get; set; }

        public object AfterPackParametersPack { get; set; }

        public object OutcomeInfo { get; set; }

        public int TableLink { get; set; }

        public ReportFilterViewState ViewState { get; set; }

        public object Model { get; set; }
    }
}
