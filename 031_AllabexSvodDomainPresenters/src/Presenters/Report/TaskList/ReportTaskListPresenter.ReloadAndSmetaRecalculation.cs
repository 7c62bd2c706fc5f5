/*
 * Adds a reload entry point and a recalculation step to the report task list presenter.
 * ReloadAsync skips the reload when there is no model or outcome, or when an automatic reload is
 * turned off in settings. Otherwise it passes an optional show-mode override to another
 * ReloadAsync overload. RecalculateInSmetaAsync runs the model's recalculation inside the view
 * context and shows any returned protocol as HTML.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    /// <summary>
    /// Перечень задач "Отчетные формы текущего периода".
    /// </summary>
    public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> :
        BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
        where
        TViewInterface : IReportTaskListView
        where TModel : IReportTaskListModel
    {
        #region Protected methods

        public async Task ReloadAsync(
            bool autoReload,
            ViewShowMode? showMode = null,
            CancellationToken cancellationToken = default
            )
        {
            // With no model or outcome there is nothing to reload, so the call does nothing.
            if (Model is null || Model.Outcome is null) return;

            // Only automatic reloads check the setting; a call with autoReload false always goes
            // on.
            if (autoReload && !Model.Settings.AutoUpdateReportList)
                return;

            // An override is built only when a show mode is given; otherwise null is passed.
            var viewContextOverride = showMode.HasValue
                ? new ViewContextOverride { ViewShowMode = showMode }
                : null;

            await ReloadAsync(viewContextOverride, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Рассчитать сохраненные отчеты в Смете и показать протокол расчета.
        /// </summary>
        protected async Task RecalculateInSmetaAsync(List<ISavedFormInfo> savedForms)
        {
            try
            {
                var protocol = await TaskBuilder
                    .FromAsync<StringBuilder>((p, ct) => Model.RecalculateInSmetaAsync(savedForms, p, ct))
                    .RunInViewContext(ViewContext, "Расчет в Смете...");

                // A null or empty protocol means there is nothing to show.
                if (protocol != null && protocol.Length > 0)
                    View.ShowHtmlProtocol(protocol.ToString());
            }
            catch (Exception e)
            {
                // Any failure, including one from the model call, is saved and shown here instead
                // of being rethrown to the caller.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при расчете в Смете", e);
            }
        }

        #endregion
    }
}
