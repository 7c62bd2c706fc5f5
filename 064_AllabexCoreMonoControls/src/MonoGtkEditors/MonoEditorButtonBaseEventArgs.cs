/*
 * Event arguments naming one editor button; MonoEditorButtonsCollection raises
 * EditorButtonBaseAdded with it after a button is added. The property stays settable after
 * construction.
 */
using System;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	public class MonoEditorButtonBaseEventArgs : EventArgs
	{
        private MonoEditorButtonBase monoEditorButtonBase;
		public MonoEditorButtonBase MonoEditorButtonBase
		{
			get { return this.monoEditorButtonBase; }
            set { this.monoEditorButtonBase = value; }
		}

		public MonoEditorButtonBaseEventArgs(MonoEditorButtonBase monoEditorButtonBase)
		{
			this.MonoEditorButtonBase = monoEditorButtonBase;
		}
	}
}
