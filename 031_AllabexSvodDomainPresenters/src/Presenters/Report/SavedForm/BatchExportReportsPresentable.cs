/*
 * Supplies the batch export task's presentable. Its Settings property creates a
 * BatchExportReportsSettings on first read and casts any assigned value to that type, so assigning
 * a different ICustomTaskSettings implementation throws.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    using Allabex.Core.DomainControllers.Tasks;
    using Allabex.Core.Tasks;
    using Allabex.Svod.Utils.Settings.Report.SavedForm;

    public class BatchExportReportsPresentable
        : CustomTaskPresentable<BatchExportReportsSettingsPresenter>
    {
        private BatchExportReportsSettings m_settings;

        public override ICustomTaskSettings Settings
        {
            get { return m_settings ?? (m_settings = new BatchExportReportsSettings()); }
            set { m_settings = (BatchExportReportsSettings)value; }
        }
    }
}
