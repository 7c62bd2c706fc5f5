/*
 * Edits a dispense document, with special handling for the grid whose object code is
 * "DISPENSE_GRID_2". During base preparation that grid has binding and profile turned off. It is
 * then filtered to the current link, topped up with standard data when short, bound and given its
 * profile, once per view instance. After drawing, grid rows whose link is among the correction
 * links are denied editing. Copy operations run on the outcome info inside BeginUpdate/EndUpdate,
 * and one tool button and dictionary calls depend on the outcome data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Objects;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Views.Controls;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Utils;

namespace Allabex.Budget.MonoViews.UI
{
    public class DispenseEditView : Allabex.Meta.MonoViews.UI.DocumentEditView, IDispenseEditView
    {
        /// <summary>
        /// Set after the first tuning of the dispense grid, so any later PrepareControl call skips
        /// filtering, copying and rebinding.
        /// </summary>
        private bool m_gridInitialized = false;

        public DispenseEditView()
			: base()
		{
		}

        public override void Draw(Allabex.Core.Views.ViewStates.IViewState viewState)
        {
                base.Draw(viewState);
                ((RelationalOutcome)((DispenseEditOutcomeInfo)OutcomeInfo).Outcome).Data.Tables[0].RowChanged +=
                    DispenseEditView_RowChanged;

                // Runs after base drawing so the grid rows already exist when their activation is
                // set.
                SetCorrRowsState();
        }

        protected override void PrepareControl(IKSControl control, Meta.DomainObjects.DocumentSchemaOutcome2 documentSchema)
        {
            // The original bindability is restored at the end, so the temporary change for the
            // dispense grid does not outlast this call.
            bool bindable = control.IsBindable;
            if (String.Compare(control.ObjectCode, "DISPENSE_GRID_2", true) == 0)
            {
                // Base preparation runs with binding and profile disabled for this grid;
                // AdditionalTune binds it and loads its profile itself afterwards.
                control.IsBindable = false;
                ((IProfileControl) control).ProfileEnabled = false;
            }

            base.PrepareControl(control, documentSchema);

            if (String.Compare(control.ObjectCode, "DISPENSE_GRID_2", true) == 0)
            {
                ((IProfileControl) control).ProfileEnabled = true;

                AdditionalTune(control);
            }

            control.IsBindable = bindable;
        }

        public void AdditionalTune(IKSControl control)
        {
            if (String.Compare(control.ObjectCode, "DISPENSE_GRID_2", true) != 0 || m_gridInitialized) return;
           
            // The text after '=' in this filter becomes the active link for copying; for a filter
            // of "link_up = 5" that is "5".
            string filter = MacroUtils.GetFilterStringFromCondition("link_up=2.link",
                                                                        ((RelationalOutcome)((DispenseEditOutcomeInfo)OutcomeInfo).Outcome).Data, 0, true);

            // The table's default view is filtered in place and then becomes the grid's data
            // source.
            DataView dataView = ((RelationalOutcome)((DispenseEditOutcomeInfo)OutcomeInfo).Outcome).Data.Tables[((KSGrid2)control).Schema.TableName].DefaultView;
            dataView.RowFilter = filter;
           
            ((DispenseEditOutcomeInfo)OutcomeInfo).FillStandartData();
            // Standard data is filled first, then copied only when the view is short: 3 visible
            // rows against 5 standard rows copies, 5 or more does not.
            if (dataView.Count < ((DispenseEditOutcomeInfo)OutcomeInfo).StdTableRowsCount)
            {
                // The filter must contain '=', otherwise indexing the split result throws.
                CopyStandartData(dataView, filter.Split('=')[1].Trim());
            }

            ((KSCtrlGrid2) control).MonoGrid.DataSource = dataView;
            ((KSGrid2) control).BindData();
            ((KSCtrlGrid2) control).LoadProfile();
            m_gridInitialized = true;
        }

        void DispenseEditView_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            
        }
        
        public void SetCorrRowsState()
        {
            List<string> corrLinks = ((DispenseEditOutcomeInfo)OutcomeInfo).GetCorrLinks();
            //строки корректировок с такими связями подлежат запрету редактирования
            object gridObject = GetControlByCode("DISPENSE_GRID_2");
            KSGrid2 grid = gridObject as KSGrid2;
            if (grid == null) return;
            foreach (var monoGridRow in grid.MonoGrid.Rows)
            {
                var row = monoGridRow;
                // Links are trimmed and matched exactly against the correction list; a listed link
                // gets Deny, any other gets Allow.
                string link = (row.GetCellValue("link")).ToString().Trim();
                grid.SetRowActivation(row, corrLinks.Contains(link) ? Allabex.Core.MonoControls.Grid.MonoActivation.Deny : Allabex.Core.MonoControls.Grid.MonoActivation.Allow);
            }
        }

        public void CopyStandartData(DataView data, string activeLink)
        {
            // EndUpdate sits in finally so the update ends even when copying throws.
            BeginUpdate();
            try
            {
                ((DispenseEditOutcomeInfo) OutcomeInfo).CopyStandartData(data, activeLink);
            }
            finally
            {
                EndUpdate();
            }
        }

        public int GetStdRowsCount()
        {
            // The total counts both already loaded standard rows and rows of the standard table.
            return ((DispenseEditOutcomeInfo)OutcomeInfo).StdLoadedRowsCount +
                   ((DispenseEditOutcomeInfo)OutcomeInfo).StdTableRowsCount;
        }

        public bool CheckVisibleDispensedBK()
        {
            return true;
        }

        public void CopyData(string activeLink)
        {
            BeginUpdate();
            try
            {
                ((DispenseEditOutcomeInfo) OutcomeInfo).CopyPageData(activeLink);
            }
            finally
            {
                EndUpdate();
            }
        }

        public override bool IsEnabledTool(Allabex.Core.Tree.INode<Allabex.Core.DomainObjects.Nodes.INavigationItem> node)
        {
            if (node == null) return false;
            
            // The "BUTTON_OST_LIM" tool is disabled when account1 of the first row of the first
            // table is empty or null; this needs at least one row. Other tools defer to the base
            // check.
            if (string.IsNullOrEmpty(((RelationalOutcome)((DispenseEditOutcomeInfo)OutcomeInfo).Outcome).Data.Tables[0].Rows[0]["account1"].ToString()) && node.Data.Code == "BUTTON_OST_LIM")
            { 
                return false;
            }
                
            return base.IsEnabledTool(node);
        }

        public override void RefreshView(IViewState viewState)
        {
            base.RefreshView(viewState);
        }

        protected override void DictionaryCallEventHandler(object sender, DictionaryArguments e)
        {
       
            if (String.Compare(e.ControlSchema.TableName, "dispensed_corr", true) == 0)
            {
                // For the "dispensed_corr" table (case-insensitive), the current data row index is
                // supplied before base handling.
                e.ControlStateInfo.RowIndex = GetDataRowIndex(e.ControlSchema.TableName);
            }

            base.DictionaryCallEventHandler(sender, e);
           
        }

    }

}
