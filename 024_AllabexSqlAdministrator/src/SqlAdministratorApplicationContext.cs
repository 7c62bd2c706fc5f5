/*
 * Customizes the application context through overrides of base hooks. Initialization first loads
 * system settings from the domain objects assembly and then defers to the base. The login wiring
 * registers the frame info callback, login view and presenter, and gives the resolved presenter an
 * update proxy. Module registration loads the domain controllers assembly and registers views,
 * tasks and presenters.
 */
namespace Allabex.SqlAdministrator {
    using System.Reflection;
    
    using Allabex.Core;
    using Allabex.Core.DomainControllers;
    using Allabex.Core.DomainControllers.Abstract.Presenters;
    using Allabex.Core.Multithreading;
    using Allabex.Core.ResourcesHelper;
    using Allabex.Core.Tasks;
    using Allabex.Core.WinViews;
    using Allabex.Core.Configuration;
    using Allabex.Core.Views;
    using Allabex.Core.Views.UI;
    using Allabex.ApplicationUpdate;
    using Allabex.SqlAdministrator.DomainControllers;
    using Allabex.SqlAdministrator.WinViews.Forms;
    using Allabex.SqlAdministrator.WinViews;
    
    public class SqlAdministratorApplicationContext : WinSmartApplicationContext {
        public override bool OnInit() {
            // Called before base.OnInit, so the settings are in place before base initialization
            // starts.
            SystemSettings.Initialize("Allabex.SqlAdministrator.DomainObjects.dll", false);            
            return base.OnInit();
        }

        protected override Allabex.Core.DomainControllers.LoginPresenter ResolveLoginPresenter() {
            var presenter = PresenterProvider.ResolvePresenter<SqlAdministratorLoginPresenter>();
            // Wraps the context's AppUpdate so the login presenter can reach application updating.
            presenter.AppUpdateProxy = new AppUpdateProxy(AppUpdate);
            return presenter;
        }

        protected override void RegisterLoginView() {
            ViewProvider.RegisterGetViewFrameInfo(Allabex.Core.WinViews.WinViews.GetViewFrameInfo);
            ViewProvider.RegisterView<ILoginView, SqlAdministratorLoginView>();
            PresenterProvider.RegisterPresenter<SqlAdministratorLoginPresenter>();
        }

        public override bool RegisterModules(IBackgroundHandler bghandler, out object result, object[] arguments) {
            // The base result is ignored; this override always returns true, with whatever result
            // the base call assigned.
            base.RegisterModules(bghandler, out result, arguments);

            Assembly domainControllers = Assembly.Load("Allabex.SQlAdministrator.DomainControllers");

            // Views come from this executable's own assembly, while tasks and presenters come from
            // the domain controllers assembly.
            ViewProvider.RegisterViews(Assembly.GetExecutingAssembly());
            TaskProvider.RegisterTasks(domainControllers);
            PresenterProvider.RegisterPresenters(domainControllers);

            ModelProvider.ResolveFirstModel = true;
            return true;
        }

        protected override void InitResources() {
            // Resources are looked up in a separately loaded resources assembly.
            ResourcesMap.Initialize(Assembly.Load("Allabex.SqlAdministrator.Resources"));
        }

    }
}
