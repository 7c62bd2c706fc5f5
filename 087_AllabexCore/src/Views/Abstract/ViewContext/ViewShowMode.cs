namespace Allabex.Core.Views.Abstract.ViewContext
{
    /// <summary>
    /// How a view (and its frame) is shown.
    /// </summary>
    public enum ViewShowMode
    {
        /// <summary>Shown and made the active window.</summary>
        Show,

        /// <summary>Shown in front and activated (the only mode of a dialog).</summary>
        ForegroundAndActivate,

        /// <summary>Shown, and focused when it is nested.</summary>
        Activate,

        /// <summary>Made but not shown: the frame shows once its view is ready.</summary>
        Background,

        /// <summary>Shown beside the other windows without taking the focus.</summary>
        ModelessChild,

        /// <summary>The view is the application's main window and runs its message loop.</summary>
        Application,

        /// <summary>Shown as a child that runs its own message loop until it closes.</summary>
        Child,
        Modal = Child,

        UI,
        ClientOnly
    }
}
