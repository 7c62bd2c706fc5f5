using System;
using System.Collections.Generic;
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
    public class Presenter : IPresenter, IBasePresenter, IDisposable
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

        private PresenterOutcomesModel m_outcomesModel;

        /// <summary>
        /// The presenter has no model of its own: the outcomes it shows, each by its identifier (<see cref="PresenterOutcomesModel"/>).
        /// </summary>
        public virtual IBaseModel Model
        {
            get { return m_outcomesModel ?? (m_outcomesModel = new PresenterOutcomesModel(this)); }
        }

        public ViewContext ViewContext { get; set; }

        public DataSource DataSource { get; set; }

        /// <summary>
        /// The presenter holds nothing to free: its view stays open and listened to until it is closed
        /// (<see cref="Close"/>), so a presenter let go of right after it has begun to open keeps its screen.
        /// </summary>
        public virtual void Dispose()
        {
        }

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

        private readonly List<BaseViewableOutcomeInfo> m_outcomes = new List<BaseViewableOutcomeInfo>();

        /// <summary>The outcomes the presenter has opened, each in its view, the first opened first.</summary>
        public IEnumerable<BaseViewableOutcomeInfo> Outcomes
        {
            get { return m_outcomes.ToArray(); }
        }

        /// <summary>The outcome the presenter shows when it shows one only; null otherwise.</summary>
        public BaseViewableOutcomeInfo SingleOutcomeInfo()
        {
            return m_outcomes.Count == 1 ? m_outcomes[0] : null;
        }

        public void BeginOpen(IOutcomeIdentifier outcomeIdentifier)
        {
            Open(null, null, outcomeIdentifier);
        }

        public void BeginOpen(ViewContext viewContext, IOutcomeIdentifier outcomeIdentifier)
        {
            Open(viewContext, null, outcomeIdentifier);
        }

        public void BeginOpen(ViewContext viewContext, IViewState viewState)
        {
            Open(viewContext, viewState, null);
        }

        public void BeginOpen(ViewContext viewContext, IViewState viewState, IOutcomeIdentifier outcomeIdentifier)
        {
            Open(viewContext, viewState, outcomeIdentifier);
        }

        /// <summary>
        /// Opens the outcome <paramref name="outcomeIdentifier"/> in a new view of the presenter's view type
        /// (<see cref="KnownViewTypeAttribute"/>) shown in <paramref name="viewContext"/> (null: the presenter's, else a new
        /// frame of its own) as <see cref="GetViewContextOverride(IOutcomeIdentifier, ViewContextIdentifier)"/> changes it, in the state
        /// <paramref name="viewState"/>.
        /// </summary>
        public virtual void Open(ViewContext viewContext, IViewState viewState, IOutcomeIdentifier outcomeIdentifier = null)
        {
            var context = viewContext ?? ViewContext ?? new Allabex.Core.Views.Abstract.ViewContext.FrameContext();
            var frameContext = context as Allabex.Core.Views.Abstract.ViewContext.FrameContext;
            var viewContextId = frameContext != null
                ? new Allabex.Core.Views.Abstract.Frame.FrameContextIdentifier { FrameType = frameContext.FrameType }
                : new Allabex.Core.Views.Abstract.Frame.ViewContextIdentifier();
            var viewContextOverride = GetViewContextOverride(outcomeIdentifier, viewContextId);
            if (viewContextOverride != null)
                viewContextOverride.ApplyTo(context);
            ViewContext = context;

            var viewTypeAttribute = (KnownViewTypeAttribute)Attribute.GetCustomAttribute(GetType(), typeof(KnownViewTypeAttribute), true);
            if (viewTypeAttribute == null)
                throw new InvalidOperationException(string.Format("Презентер {0} не называет своего представления", GetType().Name));
            var view = (IView)typeof(Allabex.Core.Views.ViewProvider).GetMethod("ResolveView").MakeGenericMethod(viewTypeAttribute.ViewType).Invoke(null, null);
            var outcomeInfo = new BaseViewableOutcomeInfo { OutcomeIdentifier = outcomeIdentifier, DataSource = DataSource, View = view as IBaseView };
            view.OutcomeInfo = outcomeInfo;
            m_outcomes.Add(outcomeInfo);
            Open(view);
            view.LoadView(viewState);
            view.ShowView(viewState);
            OnOutcomeOpened(outcomeInfo, viewState);
        }

        /// <summary>
        /// Reloads the view of <paramref name="outcomeInfo"/>, for <paramref name="outcomeIdentifier"/> when one is given
        /// (null: the outcome's own), unless <see cref="OnOutcomeReloading"/> refuses.
        /// </summary>
        public void BeginReloadOutcome(BaseViewableOutcomeInfo outcomeInfo, IOutcomeIdentifier outcomeIdentifier = null)
        {
            if (!OnOutcomeReloading(outcomeInfo))
                return;
            if (outcomeIdentifier != null)
                outcomeInfo.OutcomeIdentifier = outcomeIdentifier;
            var args = new ReloadCompleteEventArgs { OutcomeInfo = outcomeInfo };
            try
            {
                outcomeInfo.View.RefreshView(null);
                args.CompleteState = Allabex.Core.Multithreading.CompleteState.Success;
            }
            catch (Exception e)
            {
                args.CompleteState = Allabex.Core.Multithreading.CompleteState.Failed;
                ErrorHelper.LogError("Ошибка при обновлении представления", e);
            }
            OnOutcomeReloaded(this, args);
        }

        /// <summary>
        /// What to change in the view context an outcome <paramref name="outcomeIdentifier"/> opens in (nothing by default).
        /// </summary>
        /// <summary>
        /// Starts the operation <paramref name="builder"/> builds for the outcome <paramref name="outcomeInfo"/>: in the view context of
        /// the outcome's view (else the presenter's), showing <paramref name="message"/>.
        /// </summary>
        public void BeginBackgroundCommandOutcome(IOutcomeInfo outcomeInfo, string message, Allabex.Core.Multithreading.BghBuilder builder)
        {
            var view = (outcomeInfo as BaseViewableOutcomeInfo)?.View;
            builder.Build(view?.ViewContext ?? ViewContext, null).ExecuteOperation(message);
        }

        public virtual ViewContext.OverrideProperties GetViewContextOverride(IOutcomeIdentifier outcomeIdentifier, Allabex.Core.Views.Abstract.Frame.ViewContextIdentifier viewContextID)
        {
            return new ViewContext.OverrideProperties();
        }

        /// <summary>The key of the frame of the view of the outcome <paramref name="outcomeIdentifier"/> shown in the context <paramref name="viewContextID"/>.</summary>
        protected Allabex.Core.Views.Abstract.Frame.FrameKey MakeFrameKey(IOutcomeIdentifier outcomeIdentifier, Allabex.Core.Views.Abstract.Frame.ViewContextIdentifier viewContextID)
        {
            return new Allabex.Core.Views.Abstract.Frame.FrameKey(0, EntityID == null ? null : new EntityIdentifier(EntityID), outcomeIdentifier, viewContextID);
        }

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

        /// <summary>An outcome is about to be saved (<see cref="OnOutcomeSaving"/>).</summary>
        public event EventHandler<Allabex.Core.DomainModels.Events.OutcomeProcessingEventArgs> OutcomeSaving;

        /// <summary>An outcome has been saved (<see cref="OnOutcomeSaved"/>).</summary>
        public event EventHandler<Allabex.Core.DomainModels.Events.OutcomeProcessedEventArgs> OutcomeSaved;

        /// <summary>Before an outcome is saved; false cancels the save.</summary>
        public virtual bool OnOutcomeSaving(BaseViewableOutcomeInfo outcomeInfo)
        {
            var saving = OutcomeSaving;
            if (saving != null)
                saving(this, new Allabex.Core.DomainModels.Events.OutcomeProcessingEventArgs(outcomeInfo));
            return true;
        }

        public virtual void OnOutcomeSaved(object sender, SaveCompleteEventArgs args)
        {
            var saved = OutcomeSaved;
            if (saved != null)
                saved(this, new Allabex.Core.DomainModels.Events.OutcomeProcessedEventArgs(args.OutcomeInfo as IOutcomeInfo));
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
