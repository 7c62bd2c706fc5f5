/*
 * Typed enumerator over a MonoEditorButtonsCollection; Current hides the base member and casts the
 * untyped IEnumerator.Current to MonoEditorButtonBase, so foreach loops get buttons directly.
 */
using System.Collections.Generic;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	public class MonoEditorButtonBaseEnumerator : DisposableObjectEnumeratorBase
	{
		public MonoEditorButtonBaseEnumerator( MonoEditorButtonsCollection buttons )
            : base(buttons)
		{
		}

		public new MonoEditorButtonBase Current
		{
			get
			{
				return (MonoEditorButtonBase)((System.Collections.IEnumerator)this).Current;
			}
		}
	}
}
