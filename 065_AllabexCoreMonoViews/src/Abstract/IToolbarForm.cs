using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.Tree;

namespace Allabex.Core.MonoViews.Abstract
{
	public interface IToolbarForm
	{
		/// <summary>
		/// Toolbars of the form that implements this interface.
		/// </summary>
		ToolbarsManager ToolbarsManager { get; }
		/// <summary>
		/// Определяет находится ли пункт вызывающего противоположный ему в активном состоянии
		/// </summary>
		/// <param name="node">Вызывающий</param>
		bool IsEnabledTool(INode<INavigationItem> node);
	}
}
