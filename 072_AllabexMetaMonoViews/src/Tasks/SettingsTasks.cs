/*
 * Registers the "Meta.Settings.List" task, which opens the settings presenter for an object code.
 * The presenter works in user mode, with no link and user -1. The task attribute names a plugin
 * dependency and disables offline support.
 */
namespace Allabex.Meta.MonoViews.Tasks
{
    using Allabex.Core.Data;
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.DomainObjects.OutcomeIdentifiers;
    using Allabex.Core.Tasks;
    using Allabex.Meta.DomainControllers.Presenters;
    using Allabex.Meta.DomainObjects.OutcomeIdentifiers;

    public static class SettingsTasks
    {
        [SupportOffline(false, "Настройка объектов"), Task("Meta.Settings.List", new string[] { "Allabex.Meta.Plugins.GetObjList" })]
        public static void List(string @object, DataSource dataSource)
        {
            ObjSettingsIdentifier identifier = new ObjSettingsIdentifier
            {
                Mode = SettingMode.Users,
                ObjCode = @object,
                Link = null,
                User = -1
            };
            ObjSettingsPresenter presenter = DomainProvider.ResolvePresenter<ObjSettingsPresenter>(dataSource, identifier);
            // Opening is handed to the presenter; this method returns once BeginOpen is called.
            presenter.BeginOpen();
        }
    }
}
