/*
 * Declares a job list view with no members of its own; all behaviour comes from DocumentListView,
 * and the interface list names contracts it must satisfy.
 */
using Allabex.Meta.Views;

namespace Allabex.Meta.MonoViews.UI
{
	public class ServerJobsListView : DocumentListView, Allabex.Meta.Views.IServerJobsListView, Allabex.Meta.Views.IDocumentListView, Allabex.Meta.Views.IDocumentView, Allabex.Core.Views.UI.Abstract.IBaseView, Allabex.Core.Views.IMessageBoxHost, Allabex.Core.Views.UI.Abstract.IView, Allabex.Core.Views.UI.IToolbarHostView, Allabex.Core.Views.IConvertibleToExcel, Allabex.Core.Views.UI.IGridSummary
	{
		public ServerJobsListView()
		{
		}
	}
}
