/*
 * Shows an events log grid and reacts to user edits in it. Draw must run first: after the base
 * draw it takes the grid control and hooks its double-click and cell-change handlers. A
 * double-click raises EventsLogListOpen with the current outcome info. Toggling the ENABLED column
 * asks the user to confirm, and the old value is restored on No.
 */
namespace Allabex.Meta.MonoViews.UI {
    using System;

    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoControls.Grid;
    using Allabex.Core.Utils;
    using Allabex.Core.Views;
    using Allabex.Core.Views.Events;
    using Allabex.Core.Views.ViewStates;
    using Allabex.Meta.MonoViews.KSControls;
    using Allabex.Meta.Views;
    using Allabex.Meta.Views.Objects;

    public class EventsLogView : DocumentEditView, IEventsLogView {
        private KSGrid2 m_grid;

        #region Events
        public event ViewEventHandler<IEventsLogView, ViewEventArgs> EventsLogListOpen;
        #endregion

        #region Constructors
        public EventsLogView() {
        }
        #endregion

        #region Methods
        public override void Draw(IViewState viewState) {
            base.Draw(viewState);

            this.m_grid = this.GetGridControl();
            this.m_grid.MonoGrid.DoubleClickRow += grid_DoubleClickRow;
            this.m_grid.MonoGrid.CellChange += grid_CellChange;
        }

        private void grid_DoubleClickRow(object sender, MonoDoubleClickRowEventArgs e) {
            if (this.EventsLogListOpen != null) {
                this.EventsLogListOpen(this, new SelectingViewEventArgs(base.OutcomeInfo, null, null));
            }
        }

        /// <summary>
        /// Only the active cell is examined, and only when it lies in the ENABLED column; the key
        /// match ignores case.
        /// </summary>
        private void grid_CellChange(object sender, MonoCellEventArgs e) {
            MonoGridCell cell = ((MonoGridControl)sender).ActiveCell;

            if (cell != null && cell.Column.Key.Equals("ENABLED", StringComparison.OrdinalIgnoreCase)) {
                // A row whose OBJ_CODE equals this code cannot be switched off: a 0 is reset to 1
                // with no prompt. The IndexOf check keeps grids without an OBJ_CODE column from
                // failing.
                if (cell.Row.Cells.IndexOf("OBJ_CODE") >= 0 && cell.Row.Cells["OBJ_CODE"].Value.ToString().Equals("DOCUMENTS_SYS_EVENTS_EOD", StringComparison.OrdinalIgnoreCase) && Convert.ToInt32(cell.Value) == 0) {
                    cell.Value = 1;
                    return;
                }
                else {
                    string question;

                    // A value of 0 means the user has just turned the category off, so the
                    // question asks about disabling.
                    if (Convert.ToInt32(cell.Value) == 0) {
                        question = "Выключить ведение событий для данной категории?";
                    }
                    else {
                        question = "Включить ведение событий для данной категории?";
                    }

                    if (ChooseBox.Show(question, "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question) == ChooseBoxDialogResult.No) {
                        // On No the value flips back, so 0 becomes 1 and any other value becomes
                        // 0.
                        cell.Value = Convert.ToInt32(cell.Value) == 0 ? 1 : 0;
                    }
                }
            }
        }

        protected override void OnFormViewClosing(object sender, MonoFormClosingEventArgs e) {
            base.OnFormViewClosing(sender, e);
        }
        #endregion
    }
}
