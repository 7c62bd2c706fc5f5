/*
 * Pairs the EBPlannerLoadReportPresenter task with EBLoadReportSettings, which are created with
 * defaults the first time Settings is read.
 */
using Allabex.Core.DomainControllers.Tasks;
using Allabex.Core.Tasks;
using Allabex.Svod.Utils.Settings.EOD;
using Allabex.Svod.Utils.Settings.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class EBPlannerLoadReportPresentable : CustomTaskPresentable<EBPlannerLoadReportPresenter>
    {
        private EBLoadReportSettings m_settings;

        public override ICustomTaskSettings Settings
        {
            get { return m_settings ?? (m_settings = new EBLoadReportSettings()); }
            // This direct cast throws InvalidCastException for any other settings type; a null
            // value is stored and later replaced by defaults.
            set { m_settings = (EBLoadReportSettings)value; }
        }
    }
}
