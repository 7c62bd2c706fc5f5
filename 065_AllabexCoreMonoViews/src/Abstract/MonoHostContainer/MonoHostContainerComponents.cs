/*
 * Delegate type for a callback that lays out an array of wrapped buttons.
 */
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoViews.Abstract.ButtonCollection;

namespace Allabex.Core.MonoViews.Abstract.MonoHostContainer
{
    public delegate void CalculateLayoutHandler(ButtonWrapper[] buttons);
}
