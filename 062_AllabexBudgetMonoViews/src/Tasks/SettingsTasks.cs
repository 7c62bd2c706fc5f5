/*
 * Registers the Budget.Settings.List task, which opens object-level settings for a given object
 * code through the settings presenter.
 */
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Tasks;
using Allabex.Core.Tasks.Abstract;
using Allabex.Meta.DomainControllers.Presenters;
using Allabex.Meta.Views;

namespace Allabex.Budget.MonoViews.Tasks
{
    public static class SettingsTasks
    {
        #region Task "List" (Allabex.Budget.Settings.List)

        /// <summary>
        /// The task is keyed by its name and declares a dependency on a plugin.
        /// SupportOffline(false, ...) marks it as not available offline.
        /// </summary>
        [TaskAttribute("Budget.Settings.List",
                       new[] {"Allabex.Budget.Plugins.GetObjList"})]
        [SupportOffline(false, "Настройка объектов")]
        public static void List(BaseOutcomeInfo outcomeInfo, string @object, DataSource dataSource)
        {
            // The identifier selects object mode for the given code, with no link and User set to
            // -1.
            var identifier = new ObjSettingsIdentifier()
                                 {
                                     Mode = SettingMode.Object,
                                     ObjCode = @object,
                                     Link = null,
                                     User = -1
                                 };

            // The presenter is resolved from the data source and identifier, and BeginOpen then
            // starts opening the settings view.
            var presenter = DomainProvider.ResolvePresenter<ObjSettingsPresenter>(dataSource, identifier);

            presenter.BeginOpen();
        }

        #endregion
    }
}
