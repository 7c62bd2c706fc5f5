/*
 * Binds the auto-fill report view to its model through the base presenter; only a constructor that
 * passes the model on is added.
 */
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.DomainModels.Report.ReportCalculations;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    public class ReportAutoFillPresenter: BaseSvodSimplePresenter<IReportAutoFillView, ReportAutoFillModel>
    {
        public ReportAutoFillPresenter(ReportAutoFillModel model)
			: base(model)
        {
		}
    }
}
