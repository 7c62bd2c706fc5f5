/*
 * Close button alignment against tab content: Default, which is zero, after or before.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoTabCloseButtonAlignment
    {
        Default,
        AfterContent,
        BeforeContent
    }
}
