/*
 * Budget nested form view whose empty Draw and ShowView overrides keep the base class's drawing
 * and showing from running.
 */
using Allabex.Budget.Views;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Budget.MonoViews.UI
{
	public class CheckDocILView : NestedFormView, ICheckDocILView
	{
		public CheckDocILView()
		{
			
		}
		public override void Draw(IViewState viewState)
		{
		}

		public override void ShowView(IViewState viewState)
		{
		}
	}
}
