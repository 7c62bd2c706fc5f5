/*
 * Lets an embedded control report the UI element that owns it.
 */
namespace Allabex.Core.MonoControls
{
    public interface IMonoEmbeddedControl
    {
        MonoUIElement OwningElement { get; }
    }
}
