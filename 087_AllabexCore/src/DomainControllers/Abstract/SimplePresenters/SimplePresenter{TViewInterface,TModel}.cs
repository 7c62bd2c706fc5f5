using System;
using System.ComponentModel;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.DomainControllers.Abstract.Select;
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
    public class SimplePresenter<TViewInterface, TModel> : SimplePresenter, ISimplePresenter
        where TViewInterface : IView
        where TModel : ISimpleModel
    {
        public TViewInterface View { get; private set; }

        /// <summary>The model of the presenter.</summary>
        public new TModel SimpleModel { get; private set; }

        /// <summary>The data source of the model (before there is one: the parent, if it is a data source).</summary>
        public DataSource DataSource
        {
            get { return SimpleModel != null ? SimpleModel.DataSource : Parent as DataSource; }
        }

        IView ISimplePresenter.View
        {
            get { return View; }
        }

        ISimpleModel ISimplePresenter.SimpleModel
        {
            get { return SimpleModel; }
        }

        /// <summary>
        /// Starts the operation <paramref name="builder"/> builds, in the presenter's view context,
        /// showing <paramref name="message"/>.
        /// </summary>
        public void BeginBackgroundCommand(string message, BghBuilder builder)
        {
            builder.Build(ViewContext, null).ExecuteOperation(message);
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
            SubscribeToViewEvents();
            try
            {
                view.LoadView(viewState);
            }
            catch (Exception e)
            {
                OnBuildFailed(this, e);
                return;
            }
            view.ShowView(viewState);
            OnOpened(viewState);
        }

        /// <summary>Reloads the view with <paramref name="viewState"/>, unless <see cref="OnReloading"/> refuses.</summary>
        public void Reload(IViewState viewState)
        {
            if (!OnReloading())
                return;
            var args = new ReloadCompleteEventArgs { OutcomeInfo = SimpleModel, ViewState = viewState };
            try
            {
                View.RefreshView(viewState);
                args.CompleteState = CompleteState.Success;
            }
            catch (Exception e)
            {
                args.CompleteState = CompleteState.Failed;
                ErrorHelper.LogError("Ошибка при обновлении представления", e);
            }
            OnReloaded(this, args);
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
        public void Close()
        {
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

        /// <summary>The view is closed: its events are let go.</summary>
        public virtual void OnClosed()
        {
            UnsubscribeFromViewEvents();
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
    }
}
