using System;
using System.ComponentModel;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.Identifiers;
using Allabex.Core.Utils;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// A presenter of the older kind, made for one entity (<see cref="EntityID"/>) and driven only
    /// by the commands its view sends through <see cref="IView.CallHandler"/>; it has no model of its own.
    /// </summary>
    public class Presenter : IPresenter, IBasePresenter
    {
        public Presenter(string entityID)
        {
            EntityID = entityID;
        }

        /// <summary>
        /// The entity the presenter was made for.
        /// </summary>
        public string EntityID { get; private set; }

        public IView View { get; private set; }

        /// <summary>
        /// None: this presenter works without a model.
        /// </summary>
        public virtual IBaseModel Model
        {
            get { return null; }
        }

        public ViewContext ViewContext { get; set; }

        public DataSource DataSource { get; set; }

        /// <summary>
        /// Takes <paramref name="view"/> and listens to its commands.
        /// </summary>
        public virtual void Open(IView view)
        {
            View = view;
            if (ViewContext != null)
                view.ViewContext = ViewContext;
            SubscribeToViewEvents(view);
        }

        /// <summary>
        /// Stops listening to the view and closes it.
        /// </summary>
        public virtual void Close()
        {
            if (View == null)
                return;
            UnsubscribeFromViewEvents(View);
            View.CloseView();
        }

        public virtual void SubscribeToViewEvents(IView view)
        {
            view.CallHandler += DefaultViewUICallHandler;
        }

        public virtual void UnsubscribeFromViewEvents(IView view)
        {
            view.CallHandler -= DefaultViewUICallHandler;
        }

        /// <summary>
        /// A command of the view; a command no presenter knows stays unhandled.
        /// </summary>
        protected virtual void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
        }

        #region Outcomes

        /// <summary>An outcome has been opened in its view (<see cref="OnOutcomeOpened"/>).</summary>
        public event EventHandler<Allabex.Core.DomainModels.Events.OutcomeEventArgs> OutcomeOpened;

        /// <summary>The view of an outcome has been closed (<see cref="OnOutcomeClosed"/>).</summary>
        public event EventHandler<Allabex.Core.DomainModels.Events.OutcomeEventArgs> OutcomeClosed;

        /// <summary>An outcome has been opened in its view.</summary>
        public virtual void OnOutcomeOpened(BaseViewableOutcomeInfo outcomeInfo, IViewState viewState)
        {
            var opened = OutcomeOpened;
            if (opened != null)
                opened(this, new Allabex.Core.DomainModels.Events.OutcomeEventArgs(outcomeInfo));
        }

        /// <summary>Before an outcome is reloaded; false cancels the reload.</summary>
        public virtual bool OnOutcomeReloading(BaseViewableOutcomeInfo outcomeInfo)
        {
            return true;
        }

        public virtual void OnOutcomeReloaded(object sender, ReloadCompleteEventArgs args)
        {
        }

        public virtual void OnOutcomeUpdated(object sender, UpdateCompleteEventArgs args)
        {
        }

        /// <summary>Before an outcome is saved; false cancels the save.</summary>
        public virtual bool OnOutcomeSaving(BaseViewableOutcomeInfo outcomeInfo)
        {
            return true;
        }

        public virtual void OnOutcomeSaved(object sender, SaveCompleteEventArgs args)
        {
        }

        /// <summary>The view of an outcome has been closed.</summary>
        public virtual void OnOutcomeClosed(BaseViewableOutcomeInfo outcomeInfo)
        {
            var closed = OutcomeClosed;
            if (closed != null)
                closed(this, new Allabex.Core.DomainModels.Events.OutcomeEventArgs(outcomeInfo));
        }

        protected virtual void OnSaveFailed(object sender, Exception error)
        {
            ErrorHelper.ShowError("Ошибка при сохранении", error);
        }

        protected virtual void OnSaveProgress(object sender, ProgressChangedEventArgs e)
        {
        }

        protected virtual void OnReloadProgress(object sender, ProgressChangedEventArgs e)
        {
        }

        protected virtual void OnBuildProgress(object sender, ProgressChangedEventArgs e)
        {
        }

        protected virtual void OnUpdateProgress(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// The presenter that picks values for the relation the view of <paramref name="outcomeInfo"/> asks for (null: none).
        /// </summary>
        public virtual PresenterKey GetSelectablePresenterKey(BaseViewableOutcomeInfo outcomeInfo, SelectingViewEventArgs selectingViewEventArgs)
        {
            return null;
        }

        /// <summary>
        /// The message shown for a background operation on an outcome: the error's message for a
        /// failed one; null (the host's own text) otherwise.
        /// </summary>
        public virtual string GetBackgroundMessage(BackgroundMessageType messageType, Exception error, IOutcomeIdentifier outcomeIdentifier)
        {
            return error?.Message;
        }

        /// <summary>
        /// The user has picked <paramref name="selectedValues"/> for the relation of <paramref name="modifyingContext"/>
        /// in the view of <paramref name="outcomeInfo"/>; heirs apply them.
        /// </summary>
        public virtual void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, IOutcomeInfo outcomeInfo)
        {
        }

        #endregion
    }
}
