/*
 * Specializes the generic dictionary presenter base for the statistics detalization view and model
 * types and adds no members of its own, so its behavior comes from that base.
 */
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.DomainModels.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    public class ReportStatisticsDetalizationPresenter :
        BaseDictionaryPresenterTemplate<IReportStatisticsDetalizationView, ReportStatisticsDetalizationModel>
    {
        /// <summary>
        /// Only forwards to the parameterless base constructor.
        /// </summary>
        public ReportStatisticsDetalizationPresenter()
            : base()
        { }
    }
}
