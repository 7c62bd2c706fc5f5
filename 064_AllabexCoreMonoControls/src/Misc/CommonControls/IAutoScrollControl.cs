/*
 * Internal contract for auto-scrolling controls. It exposes auto-scroll and auto-size settings,
 * the control and its element, scroll-region and scroll-bar-look queries, a name and a
 * right-to-left setting, plus DirtyControlElement, a method an implementer provides.
 */
using Allabex.Core.MonoControls.Layout;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoWinScrollBar;

namespace Allabex.Core.MonoControls.Misc.CommonControls
{
    internal interface IAutoScrollControl
    {
        bool AutoScroll { get; set; }

        MonoAutoSizeMode AutoSizeMode { get; set; }

        MonoControl Control { get; }

        object ControlElement { get; }

        bool HasMultipleScrollRegions { get; }

        bool HasScrollBarLook { get; }

        MonoScrollBarLook ScrollBarLook { get; }

        string Name { get; }

        MonoRightToLeft RightToLeft { get; }

        void DirtyControlElement();
    }
}
