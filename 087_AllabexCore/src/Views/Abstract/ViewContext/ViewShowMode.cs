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
        ClientOnly,

        /// <summary>Shown as a view split in two.</summary>
        TwoSplittedView,

        /// <summary>Shown in a new frame.</summary>
        New,

        /// <summary>Shown as a form.</summary>
        FORM,

        /// <summary>Shown as a tab.</summary>
        AsTab,

        /// <summary>Shown by a notification bubble.</summary>
        ShowNotifyBubble,

        /// <summary>The view keeps the mode it was shown with.</summary>
        KeepLegacy,

        /// <summary>Made but not shown, beside the other windows.</summary>
        InvisibleModeless,

        /// <summary>Shown at once, without animation.</summary>
        Immediate,

        /// <summary>Shown in the host container the view already stands in.</summary>
        Host
    }
}
