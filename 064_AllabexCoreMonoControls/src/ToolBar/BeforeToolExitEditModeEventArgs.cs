namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Event arguments for ToolBase.BeforeToolExitingEditMode event.
    /// </summary>
    public class BeforeToolExitEditModeEventArgs : CancelableToolEventArgs
    {
        /// <summary>
        /// Public property returning whether to forcefully exit edit mode even when the embeddable editor is being used.
        /// </summary>
        public bool ForceExit { get; private set; }

        /// <summary>
        /// Public property returning whether the tool is trying to cancel its edit mode.
        /// </summary>
        public bool CancelingEditMode { get; private set; }

        /// <summary>
        /// Public property indicating whether the tool should restore the origianl value of the tool when exiting edit mode.
        /// </summary>
        public bool RestoreOriginalValue { get; set; }

        /// <summary>
        /// ToolbarBeforeToolExitEditMode event arguments contructor method.
        /// </summary>
        /// <param name="editorTool">The instance of the tool that initiated BeforeToolExitingEditMode event firing.</param>
        /// <param name="forceExit">A boolean flag indicating whether to forcefully exit edit mode even when the embeddable editor is being used.</param>
        /// <param name="cancelingEditMode">A boolean flag indicating whether the tool is trying to cancel its edit mode.</param>
        public BeforeToolExitEditModeEventArgs(ToolBase editorTool, bool forceExit, bool cancelingEditMode)
            : base(editorTool)
        {
            // ForceExit and CancelingEditMode are fixed at construction, while handlers may still
            // change RestoreOriginalValue.
            ForceExit = forceExit;
            CancelingEditMode = cancelingEditMode;
        }
    }
}
