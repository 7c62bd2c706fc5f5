namespace Allabex.Core.Views.Abstract.ViewContext
{
    /// <summary>
    /// Whether (and how) a view stays covered when an operation of its presenter ends.
    /// </summary>
    public enum SuppressBringToForegroundMode
    {
        /// <summary>The view is brought to the front.</summary>
        None = 0,

        /// <summary>The view stays covered.</summary>
        Suppress,
        Always = Suppress,
        SuppressAll = Suppress,

        /// <summary>The view is not restored from a minimized window.</summary>
        DontRestore,
        SUPPRESS_RESTORE_WINDOW = DontRestore,

        /// <summary>Only the windows above the view and its parent stay on top.</summary>
        OnTopWindowExceptViewAndParent
    }
}
