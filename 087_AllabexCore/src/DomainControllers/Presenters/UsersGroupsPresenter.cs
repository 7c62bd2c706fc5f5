using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views;
using Allabex.Core.Views.UI;

namespace Allabex.Core.DomainControllers.Presenters
{
    /// <summary>
    /// The choice of users and groups (the identifier, <see cref="UsersGroupsIdentifier"/>) on the data source it is given as
    /// parent (none: the main one); the view hands the picked accounts back (see <see cref="SelectedUsersGroupsExtender"/>).
    /// </summary>
    public class UsersGroupsPresenter : SimplePresenter<IUsersGroupsView, UsersGroupsModel>
    {
        public UsersGroupsPresenter()
        {
            SimplePresenter presenter = this;
            presenter.SimpleModel.Title = "Пользователи и группы";
            presenter.SimpleModel.BackgroundCommand = LoadModel;
        }

        private bool LoadModel(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            var model = new UsersGroupsModel(Parent as DataSource ?? ApplicationContext.Current.MainDataSource, (UsersGroupsIdentifier)Identifier);
            model.Load();
            result = model;
            return true;
        }

        public override void Opened(object result)
        {
            base.Opened(result);
            var model = (UsersGroupsModel)result;
            var view = ViewProvider.ResolveView<IUsersGroupsView>();
            view.OutcomeInfo = model;
            Open(view, model, null);
        }
    }
}
