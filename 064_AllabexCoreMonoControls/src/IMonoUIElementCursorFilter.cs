/*
 * Lets a filter replace the cursor, which is passed by reference, before it is set.
 */
namespace Allabex.Core.MonoControls
{
    public interface IMonoUIElementCursorFilter
    {
        void BeforeSetCursor(MonoUIElement element, bool adjustableCursor, ref MonoCursor cursor);
    }
}
