/*
 * Desktop application types that add a login step. After base authentication, the login view is
 * shown through PresentableAuthorizer, which receives this object as the one that can resolve the
 * login presenter. The two-parameter class fixes the presenter and view types to LoginPresenter
 * and LoginView.
 */
using System.Configuration;

using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.UI;
using Allabex.Core.Configuration;

using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Presenters;

using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoViews.UI;

namespace Allabex.Core.MonoViews
{
    public class MonoApplicationWithLogin<TCustomSettings, TConfigurationSection> : MonoApplicationWithLogin<TCustomSettings, TConfigurationSection, LoginPresenter, LoginView>
        where TCustomSettings : CustomSettings<TCustomSettings, TConfigurationSection>, new()
        where TConfigurationSection : ConfigurationSection, new()
    {        
    }

    public class MonoApplicationWithLogin<TCustomSettings, TConfigurationSection, TLoginPresenter, TLoginView> : MonoApplication<TCustomSettings, TConfigurationSection>, ICanResolveLoginPresenter
        where TCustomSettings : CustomSettings<TCustomSettings, TConfigurationSection>, new()
        where TConfigurationSection : ConfigurationSection, new()
        where TLoginPresenter : class, ILoginPresenter
        where TLoginView : class, ILoginView, new()        
    {
        public MonoApplicationWithLogin() : base()
        {
        }

        protected override void Authenticate()
        {
            // Base authentication runs first; the login view is shown only after it returns.
            base.Authenticate();
            PresentableAuthorizer.AuthenticateInView(this);
        }

        public ILoginPresenter ResolveLoginPresenter()
        {
            // Resolved from the generic presenter and view types, so each subclass chooses them
            // through its type arguments.
            ILoginPresenter presenter = PresentableAuthorizer.ResolveLoginPresenter<TLoginPresenter, TLoginView>();
            // Each resolved presenter gets a new AppUpdateProxy that wraps this application's
            // AppUpdate.
            presenter.AppUpdateProxy = new AppUpdateProxy(AppUpdate);
            
            return presenter;
        }
    }
}
