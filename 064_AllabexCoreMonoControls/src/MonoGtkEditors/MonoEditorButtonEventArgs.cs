/*
 * Plain event arguments carrying an editor button and an optional context, both fixed at
 * construction.
 */
using System;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    public class MonoEditorButtonEventArgs : EventArgs
    {
        private MonoEditorButtonBase button;
        private object context;
        private object owner;

		public MonoEditorButtonBase Button
		{
			get
			{
				return this.button;
			}
			private set
			{
				this.button = value;
			}
		}

		public object Context
		{
			get
			{
				return this.context;
			}
			private set
			{
				this.context = value;
			}
		}

		public MonoEditorButtonEventArgs(MonoEditorButtonBase button)
		{
			this.Button = button;
			this.Context = null;
		}

		public MonoEditorButtonEventArgs(MonoEditorButtonBase button, object context)
		{
			this.Button = button;
			this.Context = context;
		}

		/// <summary>
		/// Here the owner context is stored as Context directly; the owner is kept in a field with
		/// no accessor, and no lookup through it happens.
		/// </summary>
		public MonoEditorButtonEventArgs(MonoEditorButtonBase button, object owner, object ownerContext)
		{
			this.Button = button;
			this.owner = owner;
			this.Context = ownerContext;
		}

    }
}
