/*
 * Binds the consolidation settings view to ReportConsolidationModel, adding nothing to the base
 * presenter's behaviour.
 */
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.Views.UI.Report;
namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    public class ReportConsolidationPresenter : BaseSvodSimplePresenter<IReportConsolidationSettingsView, ReportConsolidationModel>
    {
    }
}
