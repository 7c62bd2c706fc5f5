/*
 * Callback that takes a tool strip item and a leaf-node class instance.
 */
using Allabex.Core.DomainObjects.Nodes;

using Allabex.Core.MonoControls.Menu;


namespace Allabex.Core.MonoViews.UIBuilders
{
	public delegate void Postprocessing<T>(MonoToolStripItem tool, T node) where T : class, ILeafBase<T>;
}
