using System;
using System.ComponentModel;
using System.Threading;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.DomainControllers.Abstract.SimplePresenters
{
    /// <summary>
    /// A presenter of one view over one model: it opens the view on the model, reloads the view,
    /// saves the model and closes the view. Each step has virtual hooks the screens add to.
    /// </summary>
    /// <typeparam name="TViewInterface">The interface of the view.</typeparam>
    /// <typeparam name="TModel">The model.</typeparam>
    public class SimplePresenter<TViewInterface, TModel> : SimplePresenter, ISimplePresenter, IBasePresenter, IDisposable
        where TViewInterface : IView
        where TModel : ISimpleModel
    {
        public SimplePresenter()
        {
        }

        /// <summary>
        /// A presenter made with its model (the view comes when it opens).
        /// </summary>
        public SimplePresenter(TModel model)
        {
            SimpleModel = model;
        }

        public TViewInterface View { get; private set; }

        IView IBasePresenter.View => View;

        /// <summary>
        /// Raised when the presenter's model has been saved.
        /// </summary>
        public event Action<ISimplePresenter, ISaveResult> Saved;

        /// <summary>
        /// The presenter holds nothing to free: its view stays open and listened to until it is closed,
        /// so a presenter let go of right after it has begun to open keeps its screen.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Raised when the view has been opened on the model (the model as the outcome of the arguments).
        /// </summary>
        public event EventHandler<Allabex.Core.DomainModels.Events.OutcomeEventArgs> OutcomeOpened;

        protected void FireSaved(ISaveResult saveResult)
        {
            var saved = Saved;
            if (saved != null)
                saved(this, saveResult);
        }

        /// <summary>The model of the presenter.</summary>
        public new TModel SimpleModel { get; private set; }

        /// <summary>
        /// A presenter made without its model gets the model its class names (<see cref="KnownModelTypeAttribute"/>, else
        /// <typeparamref name="TModel"/>), made by <see cref="ModelProvider"/> over <paramref name="dataSource"/> for
        /// <paramref name="identifier"/>, as its callers read it before its view opens (its key, its outcome); the view
        /// opens on it. A model of another kind than <see cref="BaseModel"/> is left to the host. Its view is made then too
        /// (the view the host registered for <typeparamref name="TViewInterface"/>; none registered: none until it opens), as
        /// its callers read it before it opens (whether it is opened).
        /// </summary>
        internal override void ResolveModel(DataSource dataSource, Allabex.Core.Identifiers.IOutcomeIdentifier identifier)
        {
            if (View == null && Allabex.Core.Views.ViewProvider.IsRegistered(typeof(TViewInterface)))
                View = Allabex.Core.Views.ViewProvider.ResolveView<TViewInterface>();
            var attribute = (KnownModelTypeAttribute)Attribute.GetCustomAttribute(GetType(), typeof(KnownModelTypeAttribute), true);
            var modelType = attribute != null ? attribute.ModelType : typeof(TModel);
            if (SimpleModel != null || !typeof(BaseModel).IsAssignableFrom(modelType) || !typeof(TModel).IsAssignableFrom(modelType)
                || (modelType.IsAbstract && !ModelProvider.IsRegistered(modelType)))
                return;
            var model = (BaseModel)ModelProvider.ResolveModel(modelType);
            model.Initialize(dataSource, null, identifier);
            SimpleModel = (TModel)(object)model;
        }

        /// <summary>The data source of the model (before there is one: the parent, if it is a data source).</summary>
        public DataSource DataSource
        {
            get { return SimpleModel != null ? SimpleModel.DataSource : Parent as DataSource; }
        }

        /// <summary>
        /// What the presenter's database calls work with: the connection settings of its data source.
        /// </summary>
        public Allabex.DbClient.IDbSessionContext SessionContext => new CommandArguments(DataSource);

        IView ISimplePresenter.View
        {
            get { return View; }
        }

        ISimpleModel ISimplePresenter.SimpleModel
        {
            get { return SimpleModel; }
        }

        /// <summary>
        /// Starts the operation <paramref name="command"/> builds, in the presenter's view context,
        /// showing <paramref name="title"/>.
        /// </summary>
        public void BeginBackgroundCommand(string title, BghBuilder command)
        {
            command.Build(ViewContext, null).ExecuteOperation(title);
        }

        /// <summary>
        /// Starts the operation <paramref name="command"/> builds, in the presenter's view context changed
        /// by <paramref name="viewContextOverride"/> (null: as it stands), showing <paramref name="title"/>.
        /// </summary>
        public void BeginBackgroundCommand(string title, BghBuilder command, Allabex.Core.Views.Abstract.ViewContext.ViewContext.OverrideProperties viewContextOverride)
        {
            if (viewContextOverride != null && ViewContext != null)
                viewContextOverride.ApplyTo(ViewContext);
            BeginBackgroundCommand(title, command);
        }

        /// <summary>
        /// Opens <paramref name="view"/> on <paramref name="model"/>: the view joins the presenter's
        /// view context, its events are subscribed to, it loads and shows the state.
        /// </summary>
        public virtual void Open(TViewInterface view, TModel model, IViewState viewState)
        {
            View = view;
            SimpleModel = model;
            view.ViewContext = ViewContext;
            view.CallHandler += DefaultViewUICallHandler;
            SubscribeToViewEvents();
            OnBuilding();
            try
            {
                view.LoadView(viewState);
            }
            catch (Exception e)
            {
                OnBuildFailed(this, e);
                return;
            }
            // the view is shown in its context; the model is kept with this presenter as the one showing it until the view closes
            if (ViewContext != null)
                ViewContext.IsInitialized = true;
            if (model != null)
                Allabex.Core.DomainModels.Storage.ModelSeeker.Store(new Allabex.Core.DomainModels.Storage.ModelKey(model.GetType(), ((ISimpleModel)model).DataSource,
                    ((ISimpleModel)model).EntityID, model.OutcomeIdentifier), model, this);
            OnBuilt(this, new BuildCompleteEventArgs { CompleteState = CompleteState.Success, OutcomeInfo = model, ViewState = viewState });
            var opened = OutcomeOpened;
            if (opened != null)
                opened(this, new Allabex.Core.DomainModels.Events.OutcomeEventArgs(model));
        }

        /// <summary>
        /// The view is built (loaded): it is shown and the presenter is opened. An heir that must not
        /// show the view (a pick made at once) does not call the base.
        /// </summary>
        public virtual void OnBuilt(object sender, BuildCompleteEventArgs args)
        {
            View.ShowView(args.ViewState);
            OnOpened(args.ViewState);
        }

        /// <summary>
        /// Reloads the view with <paramref name="viewState"/>, unless <see cref="OnReloading"/> refuses: a model that loads its data
        /// (<see cref="IAsyncModel"/>) reads it again for what it holds now, then the view is refreshed; gives how it went
        /// (Canceled: refused).
        /// </summary>
        public CompleteState Reload(IViewState viewState)
        {
            if (!OnReloading())
                return CompleteState.Canceled;
            var args = new ReloadCompleteEventArgs { OutcomeInfo = SimpleModel, ViewState = viewState };
            try
            {
                if (SimpleModel is IAsyncModel asyncModel)
                    asyncModel.ReloadAsync(null).GetAwaiter().GetResult();
                View.RefreshView(viewState);
                args.CompleteState = CompleteState.Success;
            }
            catch (Exception e)
            {
                args.CompleteState = CompleteState.Failed;
                ErrorHelper.LogError("Ошибка при обновлении представления", e);
            }
            OnReloaded(this, args);
            return args.CompleteState;
        }

        /// <summary>Saves the model, unless <see cref="OnSaving"/> refuses.</summary>
        public void Save(object saveParameters)
        {
            if (!OnSaving())
                return;
            ISaveResult result;
            try
            {
                result = SimpleModel.Save(saveParameters);
            }
            catch (Exception e)
            {
                OnSaveFailed(this, e);
                return;
            }
            OnSaved(this, new SaveCompleteEventArgs { CompleteState = CompleteState.Success, OutcomeInfo = SimpleModel, SaveResult = result });
        }

        /// <summary>Closes the view.</summary>
        /// <summary>Raised when the presenter's view is about to close (<see cref="Close"/>).</summary>
        public event EventHandler<Allabex.Core.DomainModels.Events.OutcomeClosingEventArgs> Closing;

        public void Close()
        {
            var closing = Closing;
            if (closing != null)
                closing(this, new Allabex.Core.DomainModels.Events.OutcomeClosingEventArgs());
            OnClosing();
            View.CallHandler -= DefaultViewUICallHandler;
            View.CloseView();
            OnClosed();
        }

        public virtual void SubscribeToViewEvents()
        {
        }

        public virtual void UnsubscribeFromViewEvents()
        {
        }

        /// <summary>The view is open.</summary>
        public virtual void OnOpened(IViewState viewState)
        {
        }

        /// <summary>Before a reload; false cancels it.</summary>
        public virtual bool OnReloading()
        {
            return true;
        }

        public virtual void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
        }

        public virtual void OnUpdated(object sender, UpdateCompleteEventArgs args)
        {
        }

        /// <summary>Before a save; false cancels it.</summary>
        public virtual bool OnSaving()
        {
            return true;
        }

        public virtual void OnSaved(object sender, SaveCompleteEventArgs args)
        {
        }

        /// <summary>The view is closed: its events are let go, and its model is no longer kept with this presenter.</summary>
        public virtual void OnClosed()
        {
            UnsubscribeFromViewEvents();
            foreach (var key in Allabex.Core.DomainModels.Storage.ModelSeeker.FindModelKeys<object>(k => ReferenceEquals(Allabex.Core.DomainModels.Storage.ModelSeeker.FindOwner<object>(k), this)))
                Allabex.Core.DomainModels.Storage.ModelSeeker.Remove(key);
        }

        protected virtual void OnBuildFailed(object sender, Exception error)
        {
            ErrorHelper.ShowError("Ошибка при построении", error);
        }

        protected virtual void OnUpdateFailed(object sender, Exception error)
        {
            ErrorHelper.ShowError("Ошибка при обновлении", error);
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

        protected virtual void OnUpdateProgress(object sender, ProgressChangedEventArgs e)
        {
        }

        public virtual void OnBuildProgress(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// The presenter that picks values for the relation the view asks for (null: none).
        /// </summary>
        public virtual SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            return null;
        }

        /// <summary>
        /// The view (or the presenter itself) asks to pick values for a relation: the presenter
        /// <see cref="GetSelectablePresenterKey"/> names for it is made over the presenter's data source
        /// and opened in the key's view context (or a frame of the key's kind), with the key's outcome; nothing
        /// opens when no presenter picks for the relation.
        /// </summary>
        public virtual void OnValuesSelecting(SelectingViewEventBaseArgs args)
        {
            var selectingArgs = args as SelectingViewEventArgs;
            var key = selectingArgs == null ? null : GetSelectablePresenterKey(selectingArgs);
            if (key == null || key.PresenterType == null)
                return;
            var viewContext = key.ViewContext ?? new Allabex.Core.Views.Abstract.ViewContext.FrameContext(key.FrameType);
            if (key.ViewContextOverride != null)
                key.ViewContextOverride.ApplyTo(viewContext);
            // a picker of the older kind is made for its relation and opens its own view
            if (typeof(Presenter).IsAssignableFrom(key.PresenterType))
            {
                PresenterProvider.ResolvePresenter(key.PresenterType, DataSource, key.RelationID ?? args.RelationID).BeginOpen(viewContext, key.OutcomeIdentifier ?? args.OutcomeIdentifier);
                return;
            }
            var presenter = DomainProvider.ResolvePresenter(key.PresenterType, DataSource, key.OutcomeIdentifier ?? args.OutcomeIdentifier, viewContext);
            presenter.RelationID = key.RelationID ?? args.RelationID;
            presenter.BeginOpen();
        }

        /// <summary>
        /// The user has picked <paramref name="selectedValues"/> for the relation of <paramref name="modifyingContext"/>; heirs apply them.
        /// </summary>
        public virtual void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
        }

        /// <summary>
        /// A command of the view; a command no presenter knows stays unhandled.
        /// </summary>
        protected virtual void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
        }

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
        public virtual Allabex.Core.Views.Abstract.ViewContext.ViewContext.OverrideProperties GetViewContextOverride(ViewContextIdentifier viewContextID, PresenterCommandType presenterCommandType)
        {
            return new Allabex.Core.Views.Abstract.ViewContext.ViewContext.OverrideProperties();
        }

        /// <summary>The view is being built (before it loads).</summary>
        public virtual void OnBuilding()
        {
        }

        /// <summary>The view is about to close.</summary>
        public virtual void OnClosing()
        {
        }

        /// <summary>
        /// The view state the presenter opens its view with (<see cref="BeginOpen(IViewState)"/>); the host
        /// passes it to <see cref="Open"/>.
        /// </summary>
        public IViewState OpenViewState { get; set; }

        /// <summary>Starts opening the presenter with <paramref name="viewState"/>.</summary>
        public void BeginOpen(IViewState viewState)
        {
            BeginOpen(viewState, null);
        }

        /// <summary>
        /// Starts opening the presenter with <paramref name="viewState"/>, its view context changed by
        /// <paramref name="viewContextOverride"/> (null: kept).
        /// </summary>
        public void BeginOpen(IViewState viewState, Allabex.Core.Views.Abstract.ViewContext.ViewContext.OverrideProperties viewContextOverride)
        {
            if (viewContextOverride != null && ViewContext != null)
                viewContextOverride.ApplyTo(ViewContext);
            OpenViewState = viewState;
            BeginOpen();
        }

        /// <summary>
        /// Updates what the presenter shows: its outcome identifier (and its model's, when that is another object) takes what
        /// <paramref name="merger"/> makes of it and <paramref name="outcomeIdentifier"/> (none yet, or no merger: it becomes
        /// <paramref name="outcomeIdentifier"/>), and the view is reloaded with <paramref name="viewState"/>.
        /// </summary>
        public EventWaitHandle BeginUpdate(IViewState viewState, Allabex.Core.Identifiers.IOutcomeIdentifier outcomeIdentifier,
            Allabex.Core.Identifiers.IdentifierMerger merger)
        {
            var modelIdentifier = SimpleModel == null ? null : SimpleModel.OutcomeIdentifier;
            if (Identifier == null || merger == null)
            {
                Identifier = outcomeIdentifier;
            }
            else
            {
                merger.Merge(Identifier, outcomeIdentifier);
                if (modelIdentifier != null && !ReferenceEquals(modelIdentifier, Identifier))
                    merger.Merge(modelIdentifier, outcomeIdentifier);
            }
            return BeginReload(null, viewState);
        }

        /// <summary>Updates what the presenter shows as <see cref="BeginUpdate(IViewState, Allabex.Core.Identifiers.IOutcomeIdentifier, Allabex.Core.Identifiers.IdentifierMerger)"/> does, its view state kept.</summary>
        public EventWaitHandle BeginUpdate(Allabex.Core.Identifiers.IOutcomeIdentifier outcomeIdentifier, Allabex.Core.Identifiers.IdentifierMerger merger)
        {
            return BeginUpdate(null, outcomeIdentifier, merger);
        }

        public EventWaitHandle BeginReload()
        {
            return BeginReload(null, null);
        }

        /// <summary>Reloads the view with <paramref name="viewState"/>; gives how the reload went (Canceled: the presenter refused it).</summary>
        public CompleteState BeginReload(IViewState viewState)
        {
            return Reload(viewState);
        }

        public EventWaitHandle BeginReload(Allabex.Core.Views.Abstract.ViewContext.ViewContext.OverrideProperties viewContextOverride)
        {
            return BeginReload(viewContextOverride, null);
        }

        /// <summary>
        /// Reloads the view with <paramref name="viewState"/>, the view's context changed by
        /// <paramref name="viewContextOverride"/> (null: kept); the handle is set when the reload is over.
        /// </summary>
        public virtual EventWaitHandle BeginReload(Allabex.Core.Views.Abstract.ViewContext.ViewContext.OverrideProperties viewContextOverride, IViewState viewState)
        {
            if (viewContextOverride != null && ViewContext != null)
                viewContextOverride.ApplyTo(ViewContext);
            Reload(viewState);
            return new ManualResetEvent(true);
        }

        public EventWaitHandle BeginSave()
        {
            return BeginSave(null, null);
        }

        /// <summary>
        /// Saves the model with <paramref name="viewState"/>, the view's context changed by
        /// <paramref name="viewContextOverride"/> (null: kept); the handle is set when the save is over.
        /// </summary>
        public virtual EventWaitHandle BeginSave(Allabex.Core.Views.Abstract.ViewContext.ViewContext.OverrideProperties viewContextOverride, IViewState viewState)
        {
            if (viewContextOverride != null && ViewContext != null)
                viewContextOverride.ApplyTo(ViewContext);
            Save(viewState);
            return new ManualResetEvent(true);
        }
    }
}
