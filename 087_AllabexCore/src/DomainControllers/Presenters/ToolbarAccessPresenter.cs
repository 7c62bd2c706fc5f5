using System;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.DomainControllers.Presenters
{
    /// <summary>
    /// Opens the access of a user to the buttons of an object's toolbar (the identifier,
    /// <see cref="ToolbarAccessIdentifier"/>) on the data source it is given as parent (none: the
    /// main one) and saves the access the user changed.
    /// </summary>
    public class ToolbarAccessPresenter : SimplePresenter<IToolbarAccessView, ToolbarAccessModel>
    {
        public ToolbarAccessPresenter()
        {
            SimplePresenter presenter = this;
            presenter.SimpleModel.Title = "Доступ к панели инструментов";
            presenter.SimpleModel.BackgroundCommand = LoadModel;
        }

        private bool LoadModel(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            var model = new ToolbarAccessModel(Parent as DataSource ?? ApplicationContext.Current.MainDataSource, (ToolbarAccessIdentifier)Identifier);
            model.Load();
            result = model;
            return true;
        }

        public override void Opened(object result)
        {
            base.Opened(result);
            var model = (ToolbarAccessModel)result;
            var view = ViewProvider.ResolveView<IToolbarAccessView>();
            view.OutcomeInfo = model;
            Open(view, model, null);
        }

        public override void SubscribeToViewEvents()
        {
            View.ViewOutcomeEvent += OnViewOutcome;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.ViewOutcomeEvent -= OnViewOutcome;
        }

        /// <summary>
        /// The view asks to save: the changed access is saved and the view told how it went (a
        /// failure is shown).
        /// </summary>
        private void OnViewOutcome(IBaseView sender, ViewEventArgs e)
        {
            if (!(e is SavingViewEventArgs))
                return;
            bool success;
            try
            {
                var result = SimpleModel.Save(null) as SaveResult;
                success = result == null || !result.Fail;
            }
            catch (Exception error)
            {
                OnSaveFailed(this, error);
                success = false;
            }
            View.OnOutcomeSaved(success);
        }
    }
}
