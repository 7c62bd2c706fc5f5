/*
 * Tab line type: before the selected tab, after it, or complete.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoTabLineType
    {
        BeforeSelectedTab,
        AfterSelectedTab,
        Complete
    }
}
