namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// Where an HTML editor is shown: its place decides which screen takes its edits back.
    /// </summary>
    public enum EditorPlacement
    {
        /// <summary>In the middle of the screen (the reminder templates open from it).</summary>
        MiddleScreen,

        /// <summary>In a child window.</summary>
        ChildWindow,

        /// <summary>Inside the screen that opened it (a reminder).</summary>
        Embedded,

        /// <summary>In a tip (the reminder box).</summary>
        Tip
    }
}
