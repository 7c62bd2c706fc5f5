/*
 * Selects all tabbed MDI events, only the before events, or only the after events.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum TabbedMdiEventGroups
    {
        AllEvents,
        BeforeEvents,
        AfterEvents
    }
}
