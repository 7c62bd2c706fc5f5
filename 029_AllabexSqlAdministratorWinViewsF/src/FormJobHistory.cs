/*
 * Read-only window showing a job's run history. On load the history for the job id is fetched in
 * the background into a grid, and the OK button is hidden so only Close remains.
 */
using System.Data;
using System.Windows.Forms;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// The run history of a SQL Agent job.
    /// </summary>
    public class FormJobHistory : ServerDialog
    {
        private readonly DataGridView m_history;

        public FormJobHistory(string jobId)
        {
            Text = "История выполнения задания";
            Size = new System.Drawing.Size(760, 420);
            m_history = AddFill(new DataGridView { ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells, RowHeadersVisible = false });
            OkButton.Visible = false;
            CloseButton.Text = "Закрыть";
            // A result that is not a DataTable leaves the grid empty.
            Load += (s, e) => RunInBackground(() => DBServerOperationsController.GetJobHistory(jobId), result => m_history.DataSource = result as DataTable);
        }
    }
}
