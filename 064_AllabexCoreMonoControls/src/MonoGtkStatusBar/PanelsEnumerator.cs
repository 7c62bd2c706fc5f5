/*
 * Typed enumerator over a panels collection: the base class does the iteration, and Current casts
 * each item to MonoStatusPanel.
 */
using System.Collections;

using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoGtkStatusBar
{
	public class PanelsEnumerator : DisposableObjectEnumeratorBase
	{
		internal PanelsEnumerator(MonoStatusPanelsCollection panels) : base(panels) { }

		public MonoStatusPanel Current
		{
			get { return (MonoStatusPanel)((IEnumerator)this).Current; }
		}
	}
}
