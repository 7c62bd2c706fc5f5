/*
 * Contract for the owner of a drop-down resize handle. It resolves the handle's appearance into
 * data and flags passed by reference, keeps a preferred drop-down size, and raises notifications
 * before a resize starts and after it ends.
 */
using System.Drawing;

namespace Allabex.Core.MonoControls
{
    public interface IMonoDropDownResizeHandleOwner
    {
        MonoDropDownResizeHandleStyle DropDownResizeHandleStyleResolved { get; }
        MonoAppearanceBase DropDownResizeHandleAppearance { get; set; }
        Size PreferredDropDownSize { get; set; }

        void ResolveDropDownResizeHandleAppearance(ref MonoAppearanceData appearanceData, ref MonoAppearancePropFlags appearancePropFlags);
        void FireBeforeDropDownResizeStart();
        void FireAfterDropDownResize();
    }
}
