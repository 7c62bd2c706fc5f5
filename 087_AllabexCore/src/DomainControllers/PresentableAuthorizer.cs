using System;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Views.UI;

namespace Allabex.Core.DomainControllers
{
    /// <summary>
    /// Logs the user of a desktop application in through a login screen.
    /// </summary>
    public static class PresentableAuthorizer
    {
        /// <summary>
        /// Shows the application's login screen unless the user is already in; the application
        /// counts as authenticated once the user has logged in.
        /// </summary>
        public static void AuthenticateInView(ICanResolveLoginPresenter application)
        {
            var state = ApplicationContext.Current as ApplicationContextState;
            if (state == null || state.IsAuthenticated)
                return;
            var presenter = application.ResolveLoginPresenter();
            state.IsAuthenticated = presenter.Login();
        }

        /// <summary>
        /// The presenter <typeparamref name="TLoginPresenter"/> (with its model, when it is
        /// registered) over the login screen <typeparamref name="TLoginView"/>.
        /// </summary>
        public static ILoginPresenter ResolveLoginPresenter<TLoginPresenter, TLoginView>()
            where TLoginPresenter : class, ILoginPresenter
            where TLoginView : class, ILoginView, new()
        {
            Views.ViewProvider.RegisterView<ILoginView, TLoginView>();
            try
            {
                return PresenterProvider.ResolvePresenter<TLoginPresenter>();
            }
            catch (InvalidOperationException)
            {
                // Not registered: the presenter of the login entity, with the login model the
                // application registered, if any.
                var presenter = (TLoginPresenter)Activator.CreateInstance(typeof(TLoginPresenter), "LOGIN");
                var loginPresenter = presenter as LoginPresenter;
                if (loginPresenter != null && ModelProvider.IsRegistered(typeof(Models.LoginModel)))
                    loginPresenter.Model = (Models.LoginModel)ModelProvider.ResolveModel(typeof(Models.LoginModel));
                return presenter;
            }
        }
    }
}
