/*
 * Exposes the main UI element of a control.
 */
namespace Allabex.Core.MonoControls
{
    public interface IMonoUltraControlElement
    {
        MonoUIElement MainUIElement { get; }
    }
}
