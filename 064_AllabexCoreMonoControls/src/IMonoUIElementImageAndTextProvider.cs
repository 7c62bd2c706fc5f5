/*
 * Extends the element provider with per-element queries for laying out an image and text together.
 * These cover the image, its scaled size and scaling, shadowing, the text and its placement,
 * wrapping, rotation, orientation and hotkey prefix, and the paddings. It also adds hooks that may
 * adjust the text and image display rectangles passed by reference. Elements are typed as object,
 * so the queries do not tie the provider to one element class.
 */
using System.Drawing;

namespace Allabex.Core.MonoControls
{
    public interface IMonoUIElementImageAndTextProvider : IMonoUIElementProvider
    {
        Size GetScaledImageSize(object element);
        MonoTextPlacement GetTextPlacement(object element);
        MonoScaleImage ScaleImage(object element);
        bool ShadowImage(object element);
        bool ReserveShadowSpace(object element);
        Image GetImage(object element);
        string GetText(object element);
        bool IsMultiLine(object element);
        Size GetTextPadding(object element);
        Size GetImagePadding(object element);
        Size GetPadding(object element);
        void AdjustTextDisplayRect(object element, ref Rectangle displayRect);
        void AdjustImageDisplayRect(object element, ref Rectangle displayRect);
        bool IsVertical(object element);
        System.Drawing.Text.HotkeyPrefix HotkeyPrefix(object element);
        bool WrapText(object element);
        bool UseTextPlacement(object element);
        bool RotateText(object element);
    }
}
