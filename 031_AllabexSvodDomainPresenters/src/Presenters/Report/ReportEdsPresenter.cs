/*
 * Pairs IReportEdsView with ReportEdsModel and adds nothing to the inherited presenter behaviour.
 */
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.Views.UI.Report;

namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    public class ReportEdsPresenter : BaseSvodSimplePresenter<IReportEdsView, ReportEdsModel>
    { 
       
    }
}
