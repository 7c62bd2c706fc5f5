/*
 * Specializes the document edit view for budget accounts: it gives the window its own icon and,
 * after the base drawing, turns off the maximize and minimize buttons.
 */
using System.Windows.Forms;
using Allabex.Budget.DomainControllers;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.Views;
using Allabex.Core;
using Allabex.Core.MonoControls;
using Allabex.Core.ResourceProvider;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainModels;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.MonoViews.UI;

namespace Allabex.Budget.MonoViews.UI
{
	public class BudgetAccountView2 : DocumentEditView, IBudgetAccountView2
	{
		public BudgetAccountView2() { }

        protected override void SetIcon( )
        {
            Icon = ResourceProvider.LoadIconFromImage("baccount.png");
        }

        public override void Draw(IViewState viewState)
        {
            base.Draw(viewState);

            // These are set after base.Draw, so on every draw they are the final values applied.
            MaximizeBox = false;
            MinimizeBox = false;
        }
	}
}
