using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// The planner's jobs the scheduled tasks and the planner screens run: creating the reports the timing of the tasks
    /// asks for, loading tasks from the Octopus service, showing the reports not submitted and filling a new report's
    /// attributes from the planner. How each is done (which reports are chosen and how they are created, the service's
    /// exchange, the screen of the reports not submitted, where the planner keeps attributes) is shown in no part, so
    /// each refuses.
    /// </summary>
    public class PlannerTasks
    {
        /// <summary>The reports of <paramref name="reports"/> to be created by themselves; null when none is chosen.</summary>
        public DataSet GetSavedFormsForAutoCreation(DataSet reports)
        {
            throw new System.NotSupportedException("Which reports of the planner's timing are created by themselves is shown in no part.");
        }

        /// <summary>Creates the reports <paramref name="reports"/> (chosen by <see cref="GetSavedFormsForAutoCreation"/>) in their databases.</summary>
        public Task CreateSavedFormsFromTimingAsync(List<DataSource> dataSources, DataSet reports, CancellationToken cancellationToken = default)
        {
            throw new System.NotSupportedException("How the reports of the planner's timing are created is shown in no part.");
        }

        /// <summary>Loads the tasks of the kind <paramref name="kind"/> ("DF", "GA") from the Octopus service at <paramref name="url"/>.</summary>
        public Task LoadTaskFromOctopusAsync(DataSource dataSource, string url, string urlApprove, string basicAuthorization, string kind,
            string iks, string unp, CancellationToken cancellationToken = default)
        {
            throw new System.NotSupportedException("The exchange with the Octopus service (its requests and answers) is shown in no part.");
        }

        /// <summary>Shows the reports of the planner not yet submitted.</summary>
        public Task ShowNotSubmittedReportsAsync(DataSource dataSource, CancellationToken cancellationToken = default)
        {
            throw new System.NotSupportedException("The screen of the reports not submitted is shown in no part.");
        }

        /// <summary>Fills the attributes of the new report <paramref name="description"/> from the planner's values of the task's attributes.</summary>
        public static void FillSavedFormAttributesFromPlanner(IBackgroundHandler bgHandler, DataSource dataSource, NewReportDescription description,
            DataTable taskAttributesValues, DataTable attributes)
        {
            throw new System.NotSupportedException("How the planner's values of a task's attributes become a new report's attributes is shown in no part.");
        }
    }
}
