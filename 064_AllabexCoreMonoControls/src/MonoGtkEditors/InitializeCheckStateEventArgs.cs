/*
 * Event arguments that let handlers supply a button's starting check state, seeded with a default
 * the raiser passes in.
 */
namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	public class InitializeCheckStateEventArgs : MonoEditorButtonEventArgs
	{
        private CheckState checkState;

        public InitializeCheckStateEventArgs(MonoEditorButtonBase button, MonoEmbeddableEditorOwnerBase owner, object ownerContext,
            CheckState defaultState)
            : base(button, owner, ownerContext)
        {
            this.CheckState = defaultState;
        }

		/// <summary>
		/// Handlers overwrite this to choose the initial state; otherwise the default stays.
		/// </summary>
		public CheckState CheckState
		{
			get { return this.checkState; }
			set { this.checkState = value; }
		}

		public InitializeCheckStateEventArgs(MonoEditorButtonBase button, object context, CheckState defaultState)
			: base(button, context)
		{
			this.CheckState = defaultState;
		}

	}
}
