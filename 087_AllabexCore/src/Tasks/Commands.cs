/*
 * String codes that connect menu, toolbar and grid commands to tasks. Each value is "Core." plus a
 * name. TaskProvider registers a task under each code in its TaskAttribute Commands as well as
 * under its id, so a task listing Help is run by TaskProvider.Execute("Core.Help"). Lookups
 * compare codes ordinally, so case counts.
 */
namespace Allabex.Core.Tasks
{
    /// <summary>
    /// Codes of the commands of the main menu, toolbars and grids (the plugin names the
    /// navigation nodes carry); tasks are bound to them by <see cref="TaskAttribute"/>.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// These are constants, so their values are copied into every assembly that uses them;
        /// changing a value means rebuilding those assemblies too.
        /// </summary>
        public const string ExitApp = "Core.ExitApp";
        public const string Help = "Core.Help";
        public const string Options = "Core.Options";
        public const string OptionsPlugin = "Core.OptionsPlugin";
        public const string AppUpdate = "Core.AppUpdate";
        public const string UpdatePlugin = "Core.UpdatePlugin";
        public const string WinCascade = "Core.WinCascade";
        public const string WinMosaic = "Core.WinMosaic";
        public const string WinTabsEnable = "Core.WinTabsEnable";
        public const string CloseWindow = "Core.CloseWindow";
        public const string WinNewHorGroup = "Core.WinNewHorGroup";
        public const string WinNewVertGroup = "Core.WinNewVertGroup";
        public const string WinCloseAll = "Core.WinCloseAll";
        public const string WinActivateChild = "Core.WinActivateChild";
        public const string ShowWinList = "Core.ShowWinList";
        /// <summary>
        /// The value does not repeat the field name; lookups use "Core.ShowLogPlugin".
        /// </summary>
        public const string ShowLog = "Core.ShowLogPlugin";
        public const string GridSelectAll = "Core.GridSelectAll";
        public const string GridUnSelectAll = "Core.GridUnSelectAll";
        public const string GridSelectInverse = "Core.GridSelectInverse";
        /// <summary>
        /// These values must match the registered codes exactly as spelled, or TaskCollection
        /// throws KeyNotFoundException for them.
        /// </summary>
        public const string GridCheckFromStartTillCurrent = "Core.GridCheckFromStartTillCurrent";
        public const string GridCheckFromCurrenttTillEnd = "Core.GridCheckFromCurrenttTillEnd";
        public const string GridCheckBeetwenSelected = "Core.GridCheckBeetwenSelected";
    }
}
