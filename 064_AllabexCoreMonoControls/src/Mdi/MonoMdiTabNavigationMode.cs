/*
 * Order used when navigating MDI tabs: activation order, which is zero, or visible order.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoMdiTabNavigationMode
    {
        ActivationOrder,
        VisibleOrder
    }
}
