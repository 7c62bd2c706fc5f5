/*
 * Names item display styles. An unset value is Default, the zero member.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public enum ItemStyle
    {
        Default,
        Button,
        StateButton,
        Label,
        Separator
    }
}
