/*
 * Helpers on Infragistics UI elements: a typed context lookup and a search up the parent chain.
 */
using Infragistics.Win;

namespace Allabex.SMU.WinViews.Utils
{
    public static class UIElementUtils
    {
        public static T GetContext<T>(this UIElement element) where T : class
        {
            return element.GetContext(typeof(T)) as T;
        }

        /// <summary>
        /// Starts at the parent, never the element itself, and returns the nearest ancestor of type
        /// T. Returns null once the chain ends or when the element is null.
        /// </summary>
        public static T GetParentUIElement<T>(this UIElement element) where T : UIElement
        {
            while (true)
            {
                if (element?.Parent == null)
                {
                    return default;
                }

                var parent = element.Parent as T;
                if (parent != null)
                {
                    return parent;
                }
                else
                {
                    element = element.Parent;
                }
            }
        }
    }
}
