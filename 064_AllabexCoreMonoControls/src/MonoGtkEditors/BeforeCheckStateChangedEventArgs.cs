/*
 * Carries the check state a button is about to switch to, in a cancelable event built on
 * CancelableEditorButtonEventArgs; handlers may read or overwrite NewCheckState.
 */
namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    public class BeforeCheckStateChangedEventArgs : CancelableEditorButtonEventArgs
    {
        private CheckState newCheckState;

        public BeforeCheckStateChangedEventArgs(MonoEditorButtonBase button, CheckState newCheckState, MonoEmbeddableEditorOwnerBase owner,
            object ownerContext)
            : base(button, owner, ownerContext)
        {
            this.NewCheckState = newCheckState;
        }
        /// <summary>
        /// Settable, so a handler can replace the proposed state as well as cancel the change.
        /// </summary>
        public CheckState NewCheckState
        {
            get { return this.newCheckState; }
            set { this.newCheckState = value; }
        }

        public BeforeCheckStateChangedEventArgs(MonoEditorButtonBase button, CheckState newCheckState, object context)
            : base(button, context)
        {
            this.NewCheckState = newCheckState;
        }

    }
}
