/*
 * Lists the columns of another grid as rows with check boxes and applies each check or uncheck at
 * once to that grid's column visibility. The rows are built once from the source grid in the
 * constructor, sized to the row count, and placed near the mouse cursor. The dialog closes when it
 * loses focus or on Enter or Escape. Changes are applied as they are made, so closing never has to
 * save anything.
 */
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoViews.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;

namespace Allabex.Core.MonoViews.Forms
{
    public class ColumnChooserDialog : BaseForm
    {
        /// <summary>
        /// Source grid whose columns are listed; its columns are changed directly through their
        /// Hidden flag.
        /// </summary>
        private MonoGridControl m_ultraGrid;
        private const string COL_CHECK = "check";
        private const string COL_NAME = "name";
        private const string COL_KEY = "key";
        private MonoGridControl ultraGrid1;
        private IContainer components = null;

        public ColumnChooserDialog(MonoGridControl ultraGrid)
        {
            // InitializeComponent must run first because InitGrid binds to and configures
            // ultraGrid1.
            this.InitializeComponent();
            this.ProfileEnabled = false;
            this.Deactivate += new EventHandler(this.ColumnChooserDialog_Deactivate);
            this.m_ultraGrid = ultraGrid;
            this.InitGrid();
        }

        /// <summary>
        /// Columns whose caption starts with "~H_" or that are marked ExcludeFromColumnChooser get
        /// no row, so the user can never toggle them.
        /// </summary>
        private void InitGrid()
        {
            DataTable table = new DataTable("columns");
            table.Columns.Add("check");
            table.Columns.Add("name");
            table.Columns.Add("key");
            List<MonoGridColumn> monoGridColumnList = new List<MonoGridColumn>(this.m_ultraGrid.Columns.Count);
            monoGridColumnList.AddRange(this.m_ultraGrid.Columns.Cast<MonoGridColumn>());

            foreach (MonoGridColumn monoGridColumn in monoGridColumnList)
            {
                if (!monoGridColumn.Header.Caption.StartsWith("~H_"))
                {
                    if (monoGridColumn.ExcludeFromColumnChooser)
                        continue;
                    // Visibility is stored as the text "True" or "False", and the cell-change
                    // handler compares against that same text.
                    table.Rows.Add((object)(!monoGridColumn.Hidden ? "True" : "False"), (object)monoGridColumn.Header.Caption, (object)monoGridColumn.Key);
                }
            }
            this.ultraGrid1.DataSource = (object)table;
            // Binding the table creates grid columns named after the table columns, which is why
            // they can be looked up by those names here.
            MonoGridColumn monoGridColumn1 = this.ultraGrid1.Columns["check"];
            monoGridColumn1.Style = MonoGridColumnStyle.CheckBox;
            monoGridColumn1.Header.Caption = "";
            monoGridColumn1.Width = 20;
            // The check column is editable, and its changes come through CellChange, which reads
            // the cell text.
            monoGridColumn1.CellActivation = MonoActivation.AllowEdit;
            this.ultraGrid1.CellChange += new MonoCellEventHandler(this.ultraGrid1_CellChange);
            MonoGridColumn monoGridColumn2 = this.ultraGrid1.Columns["name"];
            monoGridColumn2.Header.Caption = "Колонка";
            monoGridColumn2.CellActivation = MonoActivation.NoEditableCellSelect;
            // The key column is hidden but kept, because the cell-change handler reads it to find
            // the source column.
            this.ultraGrid1.Columns["key"].Hidden = true;
            this.ultraGrid1.AllowDrop = true;
            this.ultraGrid1.DragDrop += new MonoDragEventHandler(this.ultraGrid1_DragDrop);
            this.ultraGrid1.DragOver += new MonoDragEventHandler(this.ultraGrid1_DragOver);
            if (this.ultraGrid1.Rows.Count > 0)
            {
                // Each row is allowed 21 pixels plus room for three more. With 10 rows, num=273,
                // which is below the designed 311 height and above half the 265 width (132), so
                // the height becomes 273. With 2 rows, num=105 falls to 132. With 20 rows, num=483
                // is used.
                int num = (this.ultraGrid1.Rows.Count + 3) * 21;
                this.Height = num >= this.Height ? num : (num <= this.Width / 2 ? this.Width / 2 : num);
            }
            FormUtils.SetPositionByCursor(this, 0, 10);
        }

        private void ultraGrid1_DragDrop(object sender, MonoDragEventArgs e)
        {
        }

        private void ultraGrid1_SelectionDrag(object sender, CancelEventArgs e)
        {
        }

        private void ultraGrid1_DragOver(object sender, MonoDragEventArgs e)
        {
        }

        /// <summary>
        /// Only check-column edits matter. The row's hidden key finds the source column, which is
        /// hidden exactly when the cell text is "False", that is, when the box is unchecked.
        /// </summary>
        private void ultraGrid1_CellChange(object sender, MonoCellEventArgs e)
        {
            if (e.Cell.Column != this.ultraGrid1.Columns["check"])
                return;
            this.m_ultraGrid.Columns[e.Cell.Row.Cells["key"].Value.ToString()].Hidden = e.Cell.Text == "False";
        }

        /// <summary>
        /// Clicking anywhere outside the dialog dismisses it.
        /// </summary>
        private void ColumnChooserDialog_Deactivate(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ColumnChooserDialog_KeyPress(object sender, MonoKeyPressEventArgs e)
        {
            // Enter (13) and Escape (27) both just close the dialog, since every change has
            // already been applied.
            if ((int)e.KeyChar != 13 && (int)e.KeyChar != 27)
                return;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ultraGrid1 = new MonoGridControl();
            ((ISupportInitialize)this.ultraGrid1).BeginInit();
            this.SuspendLayout();
            this.ultraGrid1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            MonoAppearance appearance1 = new MonoAppearance();
            appearance1.BackColor = SystemColors.Window;
            appearance1.BorderColor = SystemColors.InactiveCaption;
            this.ultraGrid1.Location = new System.Drawing.Point(1, 1);
            this.ultraGrid1.Name = "ultraGrid1";
            this.ultraGrid1.Size = new System.Drawing.Size(263, 309);
            this.ultraGrid1.TabIndex = 5;
            this.ultraGrid1.Text = "ultraGrid1";
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ButtonShadow;
            this.Size = new System.Drawing.Size(265, 311);
            this.Controls.Add((MonoControl)this.ultraGrid1);
            this.MaximizeBox = false;
            this.Name = "ColumnChooserDialog";
            this.Text = "Настройка колонок";
            this.KeyPress += new MonoKeyPressEventHandler(this.ColumnChooserDialog_KeyPress);
            ((ISupportInitialize)this.ultraGrid1).EndInit();
            this.ResumeLayout(false);
        }
    }
}
