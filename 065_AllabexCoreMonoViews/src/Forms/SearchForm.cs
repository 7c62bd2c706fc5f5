/*
 * Shows rows from a DataTable in a read-only grid in a modal dialog, so the user can pick one. The
 * constructor builds the controls, sets the caption, and hooks disposal and row double-click.
 * Configure then binds the data and hides marker columns. Double-clicking a row or pressing Go
 * closes the dialog with OK, and the close button cancels. When the form is shown, the grid gets
 * focus and its first cell becomes active.
 */
using System;
using System.Data;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;

namespace Allabex.Core.MonoViews.Forms
{
    /// <summary>
    /// Класс формы поиска в журнале навигации.
    /// </summary>
    public class SearchForm : BaseForm, IMonoStatusBar
    {
        #region Поля
        private MonoTextEditor m_ultraFormattedTextEditor;
        private string m_searchText;
        private MonoButton btnCancel;
        private MonoButton btnGo;
        private MonoGridControl ultraGrid;
        private KSPanel ksPanel1;
        private MonoStatusBar ultraStatusBar1;
        #endregion
        #region Конструктор и деструктор

        public SearchForm(string caption, string text)
        {
            // The grid has to exist before its DoubleClickRow handler is attached a few lines
            // below.
            InitializeComponent();
            Initialize();
            Text = caption;
            Disposed += SearchForm_Disposed;
            ultraGrid.DoubleClickRow += ultraGrid_DoubleClickRow;
            m_searchText = text;
        }
        #endregion

        #region Свойства
        public MonoStatusBar StatusBar
        {
            get { return ultraStatusBar1; }
        }
        #endregion
        #region Методы

        public void Configure(DataTable source)
        {
            // The column loop runs after binding, so it sees the columns taken from the table.
            ultraGrid.DataSource = source;
            // Each call creates a fresh hidden, read-only editor; the Disposed handler releases
            // it.
            m_ultraFormattedTextEditor = new MonoTextEditor
            {
                Name = "ultraFormattedTextEditor1",
                ReadOnly = true,
                Size = new System.Drawing.Size(2000, 23),
                Visible = false
            };
            foreach (MonoGridColumn column in ultraGrid.Columns)
            {
                column.CellActivation = MonoActivation.NoEdit;
                // Example: a column captioned "~H_Id" is hidden and left out of the column
                // chooser, while "Name" stays visible; every column becomes read-only either way.
                if (column.Header.Caption.StartsWith("~H_"))
                {
                    column.Hidden = true;
                    column.ExcludeFromColumnChooser = true;
                }
            }
        }

        public object GetSelectedCell(string column)
        {
            return null;
        }
        #endregion

        #region Обработка событий

        private void SearchForm_Disposed(object sender, EventArgs e)
        {
            m_ultraFormattedTextEditor.Dispose();
            m_ultraFormattedTextEditor = null;
        }

        private void ultraGrid_DoubleClickRow(object sender, MonoDoubleClickRowEventArgs e)
        {
            // Gives the same OK result as the Go button, so the caller handles both in the same
            // way.
            DialogResult = MonoDialogResult.OK;
            Close();
        }

        private void SearchForm_Shown(object sender, EventArgs e)
        {
            ultraGrid.Focus();
            // Activates the first cell of the first row when the form is shown. Nothing is activated
            // when the grid has no rows; this fails if the grid has rows but no columns.
            if (ultraGrid.Rows.Count > 0)
                ultraGrid.ActiveCell = ultraGrid.Rows[0].Cells[0];
        }
        #endregion

        #region IMonoStatusBar implementation

        public MonoStatusPanel AddStatusPanel(string key, MonoPanelStyle style)
        {
            return StatusBar.Panels.Add(key, style);
        }
        public void InsertStatusPanel(int index, MonoStatusPanel panel)
        {
            StatusBar.Panels.Insert(index, panel);
        }

        public void RemoveStatusPanel(MonoStatusPanel panel)
        {
            StatusBar.Panels.Remove(panel);
        }

        /// <summary>
        /// Получает панель статус бара по указанному ключу
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public MonoStatusPanel GetStatusPanel(string key)
        {
            return StatusBar.Panels.Exists(key) ? StatusBar.Panels[key] : null;
        }
        #endregion

        #region Designer
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases the designer container if there is one, then lets the base class dispose the
        /// rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid setup is wrapped in BeginInit and EndInit. AcceptButton makes Enter return OK,
        /// CancelButton makes Escape return Cancel, and the Shown handler is attached here.
        /// </summary>
        private void InitializeComponent()
        {
            MonoAppearance appearance1 = new MonoAppearance();
            this.btnGo = new MonoButton();
            this.btnCancel = new MonoButton();
            this.ultraGrid = new MonoGridControl();
            this.ksPanel1 = new KSPanel();
            this.ultraStatusBar1 = new MonoStatusBar();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.ksPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnGo
            // 
            this.btnGo.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnGo.DialogResult = MonoDialogResult.OK;
            this.btnGo.Location = new System.Drawing.Point(456, 386);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(75, 23);
            this.btnGo.TabIndex = 22;
            this.btnGo.Text = "Перейти";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnCancel.DialogResult = MonoDialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(537, 386);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 23;
            this.btnCancel.Text = "Закрыть";
            // 
            // ultraGrid
            // 
            this.ultraGrid.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ultraGrid.Location = new System.Drawing.Point(7, 12);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(605, 367);
            this.ultraGrid.TabIndex = 19;
            this.ultraGrid.Text = "ultraGrid1";
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.btnCancel);
            this.ksPanel1.Controls.Add(this.ultraStatusBar1);
            this.ksPanel1.Controls.Add(this.btnGo);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(619, 436);
            this.ksPanel1.TabIndex = 18;
            // 
            // ultraStatusBar1
            // 
            this.ultraStatusBar1.Location = new System.Drawing.Point(0, 414);
            this.ultraStatusBar1.Name = "ultraStatusBar1";
            this.ultraStatusBar1.Size = new System.Drawing.Size(619, 22);
            this.ultraStatusBar1.TabIndex = 0;
            // 
            // SearchForm
            // 
            this.AcceptButton = this.btnGo;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Size = new System.Drawing.Size(619, 436);
            this.Controls.Add(this.ultraGrid);
            this.Controls.Add(this.ksPanel1);
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "SearchForm";
            this.Text = "Поиск в навигаторе";
            this.Shown += SearchForm_Shown;
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.ksPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
