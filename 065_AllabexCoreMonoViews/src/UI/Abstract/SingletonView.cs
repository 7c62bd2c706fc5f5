/*
 * Open creates and opens a view only when the static Instance is empty, and otherwise shows the
 * stored view. Closing clears Instance, so the next Open creates a fresh view.
 */
using Allabex.Core.MonoControls;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Core.MonoViews.UI.Abstract
{
	public class SingletonView<TSingletonView> : NestedFormView where TSingletonView : SingletonView<TSingletonView>, new()
	{
		public static TSingletonView Instance;

		public static void Open(ViewContext viewContext)
		{
			if (Instance == null)
			{
				var view = new TSingletonView();
				Instance = view;
				Allabex.Core.Views.Abstract.DesktopViewExtender.Open(view, viewContext);
			}
			else
			{
				Instance.ViewContext.Show();
			}
		}

		protected override void OnFormViewClosing(object sender, MonoFormClosingEventArgs e)
		{
			Instance = null;
			base.OnFormViewClosing(sender, e);
		}
	}
}
