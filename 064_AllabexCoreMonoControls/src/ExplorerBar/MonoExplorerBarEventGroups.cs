/*
 * Selects all events, only the before events or only the after events as one group.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public enum MonoExplorerBarEventGroups
    {
        AllEvents,
        BeforeEvents,
        AfterEvents
    }
}
