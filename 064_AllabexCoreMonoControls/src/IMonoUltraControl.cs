/*
 * Control-level contract that exposes flat-mode and theme support, the draw, creation and cursor
 * filters, a selection manager, a default cursor and a component role. It also has calls that
 * raise mouse enter and leave events for an element.
 */
namespace Allabex.Core.MonoControls
{
    public interface IMonoUltraControl
    {
        bool IsFlatMode { get; }
        bool SupportThemes { get; }
        IMonoUIElementDrawFilter DrawFilter { get; }
        IMonoUIElementCreationFilter CreationFilter { get; }
        IMonoUIElementCursorFilter CursorFilter { get; }
        IMonoSelectionManager SelectionManager { get; }
        MonoCursor DefaultCursor { get; }
        Allabex.Core.MonoControls.AppStyling.MonoComponentRole ComponentRole { get; }

        void FireMouseEnterElement(MonoUIElementEventArgs e);
        void FireMouseLeaveElement(MonoUIElementEventArgs e);
    }
}
