/*
 * Binds the EDS info view to ReportEdsInfoModel, using only the base presenter's behaviour.
 */
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.Views.UI.Report;

namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    public class ReportEdsInfoPresenter : BaseSvodSimplePresenter<IReportEdsInfoView, ReportEdsInfoModel>
    {

    }
}
