/*
 * Edits a split of one indicator, driving an automatic string calculation whose expression joins
 * seven gridrow(4.…) values with dots. The calculation runs once in OnLoad, before the changes are
 * accepted. If the form's only grid is a KSGrid2, it runs again each time a grid row is activated,
 * and the control coded DISPENSE_BK_CODE_2 is then moved to the active row.
 */
using System; 
using Allabex.Core.Views;
using Allabex.Core.Views.Controls;
using Allabex.Core.Views.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.AutoCalculation;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.MonoViews.KSControls;

using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;

using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
 
namespace Allabex.Budget.MonoViews.UI
{
	public class DispenseSplitView : Allabex.Meta.MonoViews.UI.DocumentEditView, Allabex.Budget.Views.IDispenseSplitView
	{
		/// <summary>
		/// Created in OnLoad; the row-activation handler relies on it already existing.
		/// </summary>
		private AutoStrCalculation2 m_autoCalculation;

		#region Creation & Destruction

		public DispenseSplitView()
		{
           
		}

		#endregion Creation & Destruction

	    protected override void LoadProfile()
	    {
	        base.LoadProfile();

	        // Applied after the base profile load, so this minimum size holds whatever size the
	        // profile restores.
	        this.MinimumSize = new System.Drawing.Size(800, 430);
	    }

	    #region DocumentEditView methods

		protected override void OnLoad(EventArgs e)
		{
            m_autoCalculation = new AutoStrCalculation2((DocumentEditOutcomeInfo)OutcomeInfo, "dispensed_sum", "code",
                "gridrow(4.cdep)+'.'+gridrow(4.cdiv)+'.'+gridrow(4.ctgt)+'.'+gridrow(4.cexp)+'.'+gridrow(4.citem)+'.'+gridrow(4.cadd_bk)+'.'+gridrow(4.clcl)");
            // AcceptChanges is called only after this first run, so whatever the calculation
            // writes here is part of the accepted state.
            m_autoCalculation.Execute(null);

            IGridControl grid = ((Allabex.Meta.MonoViews.UI.DocumentEditView)((DocumentEditOutcomeInfo)OutcomeInfo).View).GetAloneGridControl();
            if (grid is KSGrid2) {
                ((KSGrid2)grid).MonoGrid.AfterRowActivate +=
                    new EventHandler(GridControl_AfterRowActivate);
            }

            ((DocumentEditOutcomeInfo)OutcomeInfo).AcceptChanges();
		    base.OnLoad(e);

		}

		#endregion DocumentEditView methods

		#region Custom view methods

        public override void SetCaption(string caption)
        {
            // The passed caption is ignored; a fixed caption is always used.
            base.SetCaption("Разбивка показателя");
        }

        private void GridControl_AfterRowActivate( object sender, EventArgs e )
		{
			m_autoCalculation.Execute(null);
            object senderOld = ((Allabex.Meta.MonoViews.UI.DocumentEditView)((DocumentEditOutcomeInfo)OutcomeInfo).View).GetControlByCode("DISPENSE_BK_CODE_2");
            object sender1 = senderOld;
            // The binding position is synced to the active row only when the control is a
            // MonoControl with exactly one data binding.
            if (sender1 is MonoControl && ((MonoControl)sender1).DataBindings.Count == 1) {
                ((MonoControl)sender1).DataBindings[0].BindingManagerBase.Position =
                    ((Allabex.Meta.MonoViews.UI.DocumentEditView)((DocumentEditOutcomeInfo)OutcomeInfo).View).GetActiveRowIndex();
            }
        }

		#endregion
	}
}
