using System;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.DomainControllers.Presenters
{
    /// <summary>
    /// Opens the access of a user to the objects (the identifier, <see cref="ObjAccessIdentifier"/>)
    /// on the data source it is given as parent (none: the main one), saves the access the user
    /// changed and opens the access to an object's toolbar (<see cref="ToolbarAccessPresenter"/>).
    /// </summary>
    public class ObjAccessPresenter : SimplePresenter<IObjAccessView, ObjAccessModel>
    {
        public ObjAccessPresenter()
        {
            SimplePresenter presenter = this;
            presenter.SimpleModel.Title = "Доступ к объектам";
            presenter.SimpleModel.BackgroundCommand = LoadModel;
        }

        private DataSource SourceOf()
        {
            return Parent as DataSource ?? ApplicationContext.Current.MainDataSource;
        }

        private bool LoadModel(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            var model = new ObjAccessModel(SourceOf(), (ObjAccessIdentifier)Identifier);
            model.Load();
            result = model;
            return true;
        }

        public override void Opened(object result)
        {
            base.Opened(result);
            var model = (ObjAccessModel)result;
            var view = ViewProvider.ResolveView<IObjAccessView>();
            view.OutcomeInfo = model;
            Open(view, model, null);
        }

        public override void SubscribeToViewEvents()
        {
            View.ViewOutcomeEvent += OnViewOutcome;
            View.AccessToolbar += OnAccessToolbar;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.ViewOutcomeEvent -= OnViewOutcome;
            View.AccessToolbar -= OnAccessToolbar;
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

        /// <summary>
        /// The access of the same user to the toolbar of the object asked for.
        /// </summary>
        private void OnAccessToolbar(IObjAccessView sender, ToolbarAccessEventArgs e)
        {
            var identifier = (ObjAccessIdentifier)SimpleModel.OutcomeIdentifier;
            DomainProvider.ResolvePresenter<ToolbarAccessPresenter>(SimpleModel.DataSource,
                new ToolbarAccessIdentifier { User = identifier.User, Name = identifier.Name, ObjectCode = e.Item.Code, ObjectName = e.Item.Name }).BeginOpen();
        }
    }
}
