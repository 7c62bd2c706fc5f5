/*
 * A dialog view that shows the rows of a relational outcome in a grid, lets the user mark them,
 * and passes the marked rows on when OK is pressed. Draw binds the outcome's data table to the
 * grid. The OK handler reads the checked rows' OPER_NEW and LINK values, stores them on the
 * outcome identifier and then raises a toolbar command. Marking and Excel export are forwarded to
 * shared helpers, always with the same grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Budget.Views;
using Allabex.Meta.MonoViews;
using Allabex.Meta.MonoViews.UI;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Views.Events;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Views;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;

namespace Allabex.Budget.MonoViews.UI
{
    public partial class AutoSetOperationView : BaseDocumentEditView, IAutoSetOperationView
    {
        #region Конструкторы

        public AutoSetOperationView()
        {
            InitializeComponent();

            this.Text = "Выбор документов для замены операций";
            this.Icon = ResourceProvider.LoadIconFromImage("heracly");
            // The keys used here must match the tool keys registered in InitializeComponent.
            ultraToolbarsManager.Tools["btnPrint"].Image = ResourceProvider.LoadImage("print");
            ultraToolbarsManager.Tools["btnInverse"].Image = ResourceProvider.LoadImage("galka");
            ultraToolbarsManager.Tools["btnUnmarkAll"].Image = ResourceProvider.LoadImage("unmark");
        }

        #endregion

        #region Implementation of BaseDocumentEditView

        public override void Draw(Core.Views.ViewStates.IViewState viewState)
        {
            GridUtils.Configure(ksGrid.MonoGrid);
            // The cast assumes the outcome is a RelationalOutcome; any other type throws
            // InvalidCastException here.
            ksGrid.DataBind(((RelationalOutcome)OutcomeInfo.Outcome).ToDataTable());

            GridUtils.SetColumnProperties(ksGrid.MonoGrid, false, true);

            base.Draw(viewState);
        }
        #endregion

        #region Private EventHandlers

        void utbOK_Click(object sender, EventArgs e)
        {
            // The filter reads "CHECKED = 1", so only rows whose CHECKED column equals 1 are
            // returned.
            var removeRows = ((RelationalOutcome)OutcomeInfo.Outcome).ToDataTable().Select(string.Format("{0} = {1}", "CHECKED", 1));
            // Each checked row becomes a two-element string array: index 0 is OPER_NEW and index 1
            // is LINK.
            var lselected = removeRows.Select(dataRow => new[] { dataRow["OPER_NEW"].ToString(), dataRow["LINK"].ToString() }).ToList();
            // When nothing is marked, the view closes without raising the command.
            if (lselected.Count == 0)
            {
                ForcedToClose();
            }
            else
            {
                ((AutoSetOperationIdentifier)OutcomeInfo.OutcomeIdentifier).CheckedValues = lselected;
                // CheckedValues is assigned before the event is raised, so a handler of this
                // command can read the chosen pairs.
                OnToolClick(this, new ToolbarEventArgs("Budget.Document.SetOpearation", new ToolbarNode()));
            }
        }

        void ultraToolbarsManager_ToolClick(object sender, System.EventArgs e)
        {
        }


        #endregion

        #region Implementation of IGridForm

        public void CheckGrid(CheckingMode mode)
        {
            GridUtils.CheckGrid(ksGrid.MonoGrid, mode);
        }

        #endregion

        #region Implementation of IConvertibleToExcel

        /// <summary>
        /// The GridState returned here is passed to ConvertToExcel and then to AfterConvertToExcel,
        /// which fixes the order of the three export calls.
        /// </summary>
        public GridState BeforeConvertToExcel()
        {
            return DocumentGridExtender.BeforeConvertToExcel(ksGrid.MonoGrid);
        }

        public void ConvertToExcel(GridState state, string path)
        {
            DocumentGridExtender.ConvertToExcel(ksGrid.MonoGrid, state, "Документы для замены операций", path);
        }

        public void AfterConvertToExcel(GridState state)
        {
            DocumentGridExtender.AfterConvertToExcel(ksGrid.MonoGrid, state);
        }

        public List<string[]> GetProperty(out System.Data.DataSet ds)
        {
            return DocumentGridExtender.GetProperty(ksGrid.MonoGrid, out ds);
        }

        #endregion

    }
}
