/*
 * Holds the settings object of the batch report import task, whose settings UI is
 * BatchImportReportsSettingsPresenter.
 */
using Allabex.Core.DomainControllers.Tasks;
using Allabex.Core.Tasks;
using Allabex.Svod.Utils.Settings.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    /// <summary>
    /// Представитель пакетного импортера отчётов.
    /// </summary>
    public class BatchImportReportsPresentable : CustomTaskPresentable<BatchImportReportsSettingsPresenter>
    {
        /// <summary>
        /// Настройки пакетного импортера отчётов.
        /// </summary>
        private BatchImportReportsSettings m_settings;

        /// <summary>
        /// Настройки задачи.
        /// </summary>
        public override ICustomTaskSettings Settings
        {
            get
            {
                // Settings are created lazily on first read, so the getter never returns null.
                // Assigning a value of another type stores null, and the next read then creates
                // fresh default settings.
                return m_settings ?? (m_settings = new BatchImportReportsSettings());
            }
            set { m_settings = value as BatchImportReportsSettings; }
        }
    }
}
