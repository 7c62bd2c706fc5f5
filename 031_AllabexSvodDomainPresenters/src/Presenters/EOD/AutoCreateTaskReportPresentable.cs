/*
 * Pairs the AutoCreateTaskReportPresenter task with its AutoCreateTaskReportSettings, which are
 * created with defaults the first time Settings is read.
 */
using Allabex.Core.DomainControllers.Tasks;
using Allabex.Core.Tasks;
using Allabex.Svod.Utils.Settings.EOD;
using Allabex.Svod.Utils.Settings.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class AutoCreateTaskReportPresentable : CustomTaskPresentable<AutoCreateTaskReportPresenter>
    {
        private AutoCreateTaskReportSettings m_settings;

        public override ICustomTaskSettings Settings
        {
            get { return m_settings ?? (m_settings = new AutoCreateTaskReportSettings()); }
            // A value of any other settings type is stored as null, so the next read creates fresh
            // defaults.
            set { m_settings = value as AutoCreateTaskReportSettings; }
        }
    }
}
