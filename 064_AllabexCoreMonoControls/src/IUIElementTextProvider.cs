/*
 * Text provider for DependentTextUIElement that supplies the text and its multiline, vertical,
 * wrapping and hotkey-prefix settings. It can adjust the text padding and display rectangle
 * through parameters passed by reference, on top of the base provider's border, cursor and
 * appearance queries.
 */
using System.Drawing;

namespace Allabex.Core.MonoControls
{
    public interface IUIElementTextProvider : IMonoUIElementProvider
    {
        string GetText(DependentTextUIElement element);
        bool IsMultiLine(DependentTextUIElement element);
        void GetTextPadding(DependentTextUIElement element, ref Size padding);
        void AdjustTextDisplayRect(DependentTextUIElement element, ref Rectangle displayRect);
        bool IsVertical(DependentTextUIElement element);
        System.Drawing.Text.HotkeyPrefix HotkeyPrefix(DependentTextUIElement element);
        bool WrapText(DependentTextUIElement element);
    }
}
