/*
 * Base per-element provider that returns an element's border style, border sides and cursor. It
 * also fills the element's appearance data for the requested property flags, with both passed by
 * reference.
 */
namespace Allabex.Core.MonoControls
{
    public interface IMonoUIElementProvider
    {
        MonoUIElementBorderStyle GetBorderStyle(MonoUIElement element);
        MonoBorder3DSide GetBorderSides(MonoUIElement element);
        MonoCursor GetCursor(MonoUIElement element);
        void InitElementAppearance(MonoUIElement element, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps);
    }
}
