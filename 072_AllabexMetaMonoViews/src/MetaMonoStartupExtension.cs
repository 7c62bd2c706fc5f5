/*
 * Module startup hook, marked as a Mono.Addins extension, that registers this module's views,
 * tasks, presenters, domain types and report generator parts with the core providers. InitModule
 * gathers three assemblies: the executing one, the one holding BusinessPeriodTasks, and the one
 * holding IBusinessPeriodView. Each provider is given only the assemblies it needs, then the
 * report generator presenters and models are registered and the cache tree is initialized with the
 * meta outcome constants.
 */
using System.Reflection;
using Allabex.Core.Addins;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainModels.CacheTree;
using Allabex.Core.ReportGenerator.Models;
using Allabex.Core.ReportGenerator.Presenters;
using Allabex.Core.Tasks;
using Allabex.Core.Views.Abstract;
using Allabex.Meta.DomainControllers.Tasks;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views;
using Mono.Addins;

namespace Allabex.Meta.MonoViews
{
    /// <summary>
    /// Инициализация модуля при запуске.
    /// </summary>
    [Extension]
    public class MetaMonoStartupExtension : StartupExtension
    {
        public MetaMonoStartupExtension() { }

        public override void InitModule()
        {
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            Assembly controllersAssembly = typeof(BusinessPeriodTasks).Assembly;
            Assembly viewsAssembly = typeof(IBusinessPeriodView).Assembly;

            // Views are scanned only from this assembly.
            ViewProvider.RegisterViews(new[] { currentAssembly });
            // The document tasks' list and form are these, whichever module registers an heir of them first.
            ViewProvider.RegisterView<IDocumentListView, UI.DocumentListView>();
            ViewProvider.RegisterView<IDocumentEditView, UI.DocumentEditView>();
            // Tasks come from both the controllers assembly and this one.
            TaskProvider.RegisterTasks(new[] { controllersAssembly, currentAssembly });
            // Presenters are registered from the controllers assembly only.
            PresenterProvider.RegisterPresenters(new[] { controllersAssembly });
            // Domain types come from the controllers and views assemblies, not from this one.
            DomainProvider.RegisterDomainTypes(new[] { controllersAssembly, viewsAssembly });

            RegisterReportGenerator();

            CacheTreeModel.Initialize(typeof(MetaOutcomeConstants));
        }

        /// <summary>
        /// Регистрация презентеров и моделей генератора отчетов.
        /// </summary>
        private void RegisterReportGenerator()
        {
            // Print viewer and report manager each get a presenter and a matching model.
            PresenterProvider.RegisterPresenter<PrintViewerPresenter>();
            PresenterProvider.RegisterPresenter<ReportManagerPresenter>();
            ModelProvider.RegisterModel<PrintViewerModel>();
            ModelProvider.RegisterModel<ReportManagerModel>();
        }
    }
}
