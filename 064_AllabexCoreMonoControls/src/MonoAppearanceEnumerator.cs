/*
 * A typed enumerator over a MonoAppearancesCollection; Current casts the base enumerator's current
 * item to MonoAppearance.
 */
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
	public class MonoAppearanceEnumerator: DisposableObjectEnumeratorBase
	{
		public MonoAppearanceEnumerator( MonoAppearancesCollection columns ) : base( columns ) {}
		public new MonoAppearance Current { get{ return(MonoAppearance)((System.Collections.IEnumerator)this).Current; } }
	}
}
