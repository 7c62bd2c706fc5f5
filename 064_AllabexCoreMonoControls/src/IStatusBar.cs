/*
 * Status bar contract with status text, an AutoSense flag and a toolbars manager.
 */
namespace Allabex.Core.MonoControls
{
    public interface IStatusBar
    {
        bool AutoSense { get; set; }
        string StatusText { get; set; }
        Allabex.Core.MonoControls.ToolBar.IMonoToolbarsManager ToolbarsManager { get; set; }
    }
}
