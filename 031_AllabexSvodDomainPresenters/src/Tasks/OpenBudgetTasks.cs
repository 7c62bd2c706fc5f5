using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.TaskScheduler;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// The loads from the Electronic Budget portal (the budgets and participants directories, the
    /// universal directories, the FAIP register): run by the scheduled jobs for a data source and
    /// by the directory screens for the presenter's data source. The portal's protocol (its
    /// requests and the format of its answers) is shown in no file, so every load refuses.
    /// </summary>
    public class OpenBudgetTasks
    {
        private const string NotKnown = "Протокол сервиса \"Электронный бюджет\" неизвестен: загрузка не поддерживается";

        /// <summary>
        /// What to load of the participants directory: by organisation codes, by taxpayer numbers
        /// or by a free-text filter (the other two stay null).
        /// </summary>
        public record CodesForUbpLoad(List<string> Codes, List<string> Inns, string Filter);

        /// <summary>The budgets directory of the Russian Federation.</summary>
        public Task<TaskState> LoadDictBudgetsFromEBAsync(DataSource dataSource, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>The directory of the participants of the budget process.</summary>
        public Task<TaskState> LoadDictUBPFromEBAsync(DataSource dataSource, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>The participants named by <paramref name="codes"/>, for a directory screen.</summary>
        public Task LoadDictUBPFromEBAsync(IPresenter presenter, CodesForUbpLoad codes, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>The FAIP register from the service at <paramref name="url"/>, <paramref name="pageSize"/> records a request.</summary>
        public Task<TaskState> LoadFAIPFromEBAsync(DataSource dataSource, string url, int pageSize, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>The FAIP register, for a directory screen.</summary>
        public Task LoadFAIPFromEBAsync(IPresenter presenter, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>
        /// The universal directory <paramref name="dictCode"/> (e.g. "ВР", "РЗПР") from the service at
        /// <paramref name="url"/>, <paramref name="pageSize"/> records a request.
        /// </summary>
        public Task<TaskState> LoadUniDictFromEBAsync(DataSource dataSource, string dictCode, string url, int pageSize, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>The income codes of the federal budget, for a directory screen.</summary>
        public Task LoadUniDictIncomeFBAsync(IPresenter presenter, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>The financing sources of the federal budget, for a directory screen.</summary>
        public Task LoadUniDictSourcesFBAsync(IPresenter presenter, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>The target articles of the federal budget, for a directory screen.</summary>
        public Task LoadUniDictCSRFBAsync(IPresenter presenter, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>The expenditure types, for a directory screen.</summary>
        public Task LoadUniDictVRAsync(IPresenter presenter, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>The sections and subsections, for a directory screen.</summary>
        public Task LoadUniDictRZPRAsync(IPresenter presenter, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>
        /// The reports on <paramref name="date"/> of the organisations and budgets checked in
        /// <paramref name="dataSet"/>; the answer is the load's protocol (HTML).
        /// </summary>
        public static string LoadReportsFromEB(Allabex.Core.Multithreading.IBackgroundHandler handler, DataSource dataSource, DateTime date, System.Data.DataSet dataSet)
        {
            throw new NotSupportedException(NotKnown);
        }
    }
}
