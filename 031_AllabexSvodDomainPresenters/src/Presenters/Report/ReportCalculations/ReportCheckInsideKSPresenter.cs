/*
 * Pairs the inside-KS check view with its model through the base presenter; the constructor only
 * passes the model to the base.
 */
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.DomainModels.Report.ReportCalculations;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    public class ReportCheckInsideKSPresenter: BaseSvodSimplePresenter<IReportCheckInsideKSView, ReportCheckInsideKSModel>
    {
        public ReportCheckInsideKSPresenter(ReportCheckInsideKSModel model)
			: base(model)
        {
		}
    }
}
