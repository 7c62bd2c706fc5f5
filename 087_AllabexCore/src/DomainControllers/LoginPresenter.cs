using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Core.Views;
using Allabex.Core.Views.UI;

namespace Allabex.Core.DomainControllers
{
    /// <summary>
    /// Presenter of the login: shows the login view and connects through its model with what the
    /// user entered.
    /// </summary>
    public class LoginPresenter : ILoginPresenter
    {
        public LoginPresenter(string entityID)
        {
            EntityID = entityID;
        }

        /// <summary>
        /// Entity of the login model ("LOGIN").
        /// </summary>
        public string EntityID { get; private set; }

        public LoginModel Model { get; set; }

        /// <summary>
        /// Checks for updates of the application from the login screen; null when there is none.
        /// </summary>
        public object AppUpdateProxy { get; set; }

        /// <summary>
        /// What the application is connected to, once logged in.
        /// </summary>
        public ProjectClass ProjectClass
        {
            get { return ProjectClassInstance; }
        }

        protected virtual ProjectClass ProjectClassInstance
        {
            get { return null; }
        }

        /// <summary>
        /// Shows the login view; true once the user has logged in.
        /// </summary>
        public bool Login()
        {
            var view = ViewProvider.ResolveView<ILoginView>();
            view.Presenter = this;
            return view.ShowLogin();
        }

        /// <summary>
        /// Connects through the model (in the background of the login view).
        /// </summary>
        public bool Connect(IBackgroundHandler bghandler)
        {
            return Model.Connect(bghandler);
        }
    }
}
