/*
 * Builds tooltip info for a mouse position and element, given the previous tooltip element and the
 * default info.
 */
using System.Drawing;

namespace Allabex.Core.MonoControls
{
    public interface IToolTipItem
    {
        MonoToolTipInfo GetToolTipInfo(Point mousePosition, MonoUIElement element, MonoUIElement previousToolTipElement, MonoToolTipInfo toolTipInfoDefault);
    }
}
