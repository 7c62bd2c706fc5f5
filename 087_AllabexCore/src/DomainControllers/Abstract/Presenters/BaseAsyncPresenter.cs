using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// An async presenter made with a bundle of its services (<typeparamref name="TDeps"/>): it builds
    /// (first loads), reloads, saves and updates its model and tells heirs each step through virtual
    /// hooks; a failed step goes to its *Failed hook.
    /// </summary>
    public abstract class BaseAsyncPresenter<TView, TModel, TDeps> : BasePresenter<TView, TModel>, IPresenter
        where TView : IView
        where TModel : IAsyncModel
        where TDeps : AsyncPresenterDeps<TView, TModel>
    {
        protected BaseAsyncPresenter(TDeps deps) : base(deps)
        {
            Deps = deps;
        }

        protected TDeps Deps { get; }

        /// <summary>
        /// Raised when the presenter's object has been saved.
        /// </summary>
        public event Action<IPresenter, ISaveResult> Saved;

        protected void FireSaved(ISaveResult saveResult)
        {
            Saved?.Invoke(this, saveResult);
        }

        #region Построение

        /// <summary>
        /// Loads the model for the first time (for <paramref name="outcomeIdentifier"/>) and draws the loaded data.
        /// </summary>
        public override async Task BuildAsync(IOutcomeIdentifier outcomeIdentifier, IViewState viewState, CancellationToken cancellationToken = default(CancellationToken))
        {
            OnBuilding();
            try
            {
                await Model.ReloadAsync(outcomeIdentifier, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                await OnBuiltAsync(CompleteState.Canceled, viewState, cancellationToken);
                return;
            }
            catch (Exception ex)
            {
                await OnBuildFailedAsync(this, ex);
                return;
            }
            await OnBuiltAsync(CompleteState.Complete, viewState, cancellationToken);
        }

        public virtual void OnBuilding()
        {
        }

        public virtual Task OnBuiltAsync(CompleteState completeState, IViewState viewState, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (completeState == CompleteState.Complete)
                View.RefreshView(viewState);
            return Task.CompletedTask;
        }

        protected virtual Task OnBuildFailedAsync(object sender, Exception error)
        {
            return Task.CompletedTask;
        }

        public virtual void OnBuildProgress(ViewContext viewContext, int percent, object state)
        {
        }

        #endregion

        #region Перезагрузка

        /// <summary>
        /// Loads the model again (unless <see cref="OnReloadingAsync"/> refuses), for
        /// <paramref name="outcomeIdentifier"/> when given, and redraws the view; the view's context
        /// takes <paramref name="viewContextOverride"/> first; <paramref name="outcomeChanged"/> gets the
        /// identifiers before and after.
        /// </summary>
        public async Task ReloadAsync(ViewContextOverride viewContextOverride = null, IViewState viewState = null, IOutcomeIdentifier outcomeIdentifier = null,
            Action<IOutcomeIdentifier, IOutcomeIdentifier> outcomeChanged = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!await OnReloadingAsync())
                return;
            if (viewContextOverride != null && ViewContext != null)
                viewContextOverride.ApplyTo(ViewContext);
            var previousIdentifier = Model.OutcomeIdentifier;
            try
            {
                await Model.ReloadAsync(outcomeIdentifier, cancellationToken);
                outcomeChanged?.Invoke(previousIdentifier, Model.OutcomeIdentifier);
            }
            catch (OperationCanceledException)
            {
                await OnReloaded(CompleteState.Canceled, viewState, cancellationToken);
                return;
            }
            catch (Exception ex)
            {
                OnReloadFailed(this, ex);
                return;
            }
            await OnReloaded(CompleteState.Complete, viewState, cancellationToken);
        }

        protected virtual Task<bool> OnReloadingAsync()
        {
            return Task.FromResult(true);
        }

        public virtual Task OnReloaded(CompleteState completeState, IViewState viewState, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (completeState == CompleteState.Complete)
                View.RefreshView(viewState);
            return Task.CompletedTask;
        }

        protected virtual void OnReloadFailed(object sender, Exception error)
        {
        }

        protected virtual void OnReloadProgress(ViewContext viewContext, int percent, object state)
        {
        }

        #endregion

        #region Сохранение

        /// <summary>
        /// Saves the model (unless <see cref="OnSavingAsync"/> refuses) with <paramref name="saveParameters"/>.
        /// </summary>
        public async Task SaveAsync(IViewState viewState, object saveParameters = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!await OnSavingAsync())
                return;
            ISaveResult saveResult;
            try
            {
                saveResult = await Model.SaveAsync(saveParameters, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                await OnSavedAsync(CompleteState.Canceled, viewState, null, cancellationToken);
                return;
            }
            catch (Exception ex)
            {
                OnSaveFailed(ex);
                return;
            }
            await OnSavedAsync(CompleteState.Complete, viewState, saveResult, cancellationToken);
        }

        protected virtual Task<bool> OnSavingAsync()
        {
            return Task.FromResult(true);
        }

        protected virtual Task OnSavedAsync(CompleteState completeState, IViewState viewState, ISaveResult saveResult, CancellationToken cancellationToken = default(CancellationToken))
        {
            FireSaved(saveResult);
            return Task.CompletedTask;
        }

        protected virtual void OnSaveFailed(Exception error)
        {
        }

        protected virtual void OnSaveProgress(ViewContext viewContext, int percent, object state)
        {
        }

        #endregion

        #region Обновление

        /// <summary>
        /// Runs an update of the model's data (<paramref name="update"/>) and tells the result.
        /// </summary>
        public async Task UpdateAsync(Func<CancellationToken, Task<IUpdateResult>> update, IViewState viewState, CancellationToken cancellationToken = default(CancellationToken))
        {
            IUpdateResult updateResult;
            try
            {
                updateResult = await update(cancellationToken);
            }
            catch (OperationCanceledException)
            {
                await OnUpdated(CompleteState.Canceled, viewState, null, cancellationToken);
                return;
            }
            catch (Exception ex)
            {
                OnUpdateFailed(this, ex);
                return;
            }
            await OnUpdated(CompleteState.Complete, viewState, updateResult, cancellationToken);
        }

        public virtual Task OnUpdated(CompleteState completeState, IViewState viewState, IUpdateResult updateResult, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        protected virtual void OnUpdateFailed(object sender, Exception error)
        {
        }

        protected virtual void OnUpdateProgress(ViewContext viewContext, int percent, object state)
        {
        }

        #endregion

        #region Выбор значений

        /// <summary>
        /// The presenter that picks values for the relation the view asks for (null: none).
        /// </summary>
        protected virtual SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            return null;
        }

        /// <summary>
        /// The user has picked <paramref name="selectedValues"/> for the relation of <paramref name="modifyingContext"/>; heirs apply them.
        /// </summary>
        public virtual Task OnValuesSelectedAsync(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, CancellationToken cancellationToken = default(CancellationToken))
        {
            return AfterSelectCommandAsync(modifyingContext, selectedValues, cancellationToken);
        }

        /// <summary>
        /// Applies <paramref name="selectedValues"/> picked for the relation of <paramref name="modifyingContext"/>
        /// (<see cref="OnValuesSelectedAsync"/>); heirs apply them, here nothing is done.
        /// </summary>
        protected virtual Task AfterSelectCommandAsync(BaseSelectModifyingContext modifyingContext, DictionaryList selectedValues, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.CompletedTask;
        }

        #endregion

        #region Сообщения и контекст фоновых операций

        /// <summary>
        /// The message shown for a background operation of the presenter: the error's message for a
        /// failed one; null (the host's own text) otherwise.
        /// </summary>
        public virtual string GetBackgroundMessage(BackgroundMessageType messageType, Exception error)
        {
            return error?.Message;
        }

        /// <summary>
        /// What to change in the view's context for a command (nothing by default).
        /// </summary>
        public virtual ViewContextOverride GetViewContextOverride(ViewContextIdentifier viewContextID, PresenterCommandType presenterCommandType)
        {
            return new ViewContextOverride();
        }

        /// <summary>
        /// The timer of a long operation ticked; heirs show its progress.
        /// </summary>
        public virtual void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
        }

        #endregion

        #region Списки

        /// <summary>
        /// Hooks the events of the view's grid helpers once the view is built (heirs with grids).
        /// </summary>
        protected virtual void SubscribeToGridHelperEvents()
        {
        }

        protected virtual void UnsubscribeFromGridHelperEvents()
        {
        }

        /// <summary>
        /// The view's items have to be queried again: reloads the model.
        /// </summary>
        protected virtual Task ItemsRequeriedAsync(IView sender, EventArgs args)
        {
            return ReloadAsync();
        }

        #endregion

        /// <summary>
        /// Heirs add their own parameters of a task the view runs.
        /// </summary>
        public virtual void FillTaskParams(Dictionary<string, object> taskParams)
        {
        }
    }
}
