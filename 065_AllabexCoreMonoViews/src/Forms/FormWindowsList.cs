/*
 * Shows the main window's MDI children in a grid with a check column, and lets the user activate
 * one of them or close the checked or active ones. On load the form builds a DataTable with one
 * row per child, binds it to the grid, and only then subscribes to ColumnChanged. The
 * data_ColumnChanged handler keeps m_checkedRows in step with the check column. Both button
 * handlers read that list first and fall back to the grid's active row when nothing is checked.
 * The activate button stays enabled only while fewer than two rows are checked.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.UI.Abstract;
using System.Collections.Generic;

namespace Allabex.Core.MonoViews.Forms
{
    public class FormWindowsList : BaseForm
    {
        #region Constants and Fields

        /// <summary>
        /// Поле "Выделено"
        /// </summary>
        private const string KEY_CHECKED = "CHECKED";
        /// <summary>
        /// Поле "Имя"
        /// </summary>
        private const string KEY_NAME = "NAME";
        /// <summary>
        /// Поле "Форма"
        /// </summary>
        private const string KEY_FORM = "FORM";

        #endregion

        /// <summary>
        /// Текущая активная форма
        /// </summary>
        public MonoForm LastActive { get; private set; }

        #region Private data
        /// <summary>
        /// Таблица выделенных строк
        /// </summary>
        private readonly List<DataRow> m_checkedRows = new List<DataRow>();

        /// <summary>
        /// Таблица со списком окон
        /// </summary>
        private readonly DataTable m_data = new DataTable();
        #endregion

        #region Designer fields

        private MonoButton activateButton;
        private MonoButton closeWindowsButton;
        private MonoButton okButton;
        private KSPanel ksPanel1;
        private MonoGridControl windowsGrid;
        private IContainer components = null;

        #endregion

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        public FormWindowsList()
        {
            InitializeComponent();

            Initialize();
        }

        #region Private handlers

        /// <summary>
        /// Обработчик загрузки формы
        /// </summary>
        private void FormWindowsList_Load(object sender, EventArgs e)
        {
            //Инициализация данных
            m_data.Columns.Add(KEY_CHECKED, typeof (bool));
            // No type is given, so the DataTable makes this a string column holding each window
            // caption.
            m_data.Columns.Add(KEY_NAME);
            m_data.Columns.Add(KEY_FORM, typeof (MonoForm));

            // The foreach casts every MDI child to MonoForm, so each child is expected to be one.
            foreach (MonoForm form in CommonUI.MainForm.MdiChildren)
            {
                DataRow dr = m_data.NewRow();
                dr[KEY_CHECKED] = false;
                dr[KEY_NAME] = form.Text;
                dr[KEY_FORM] = form;

                m_data.Rows.Add(dr);
            }

            // The table is filled before the handler is subscribed, so the initial false values
            // never reach data_ColumnChanged and m_checkedRows starts empty.
            m_data.AcceptChanges();
            m_data.ColumnChanged += data_ColumnChanged;

            //Инициализация грида
            windowsGrid.DataSource = m_data;
            // Grid columns can be looked up by key only after the DataSource is set, so captions
            // are applied after binding.
            windowsGrid.Columns[KEY_CHECKED].Header.Caption = "~CHK_M";
            windowsGrid.Columns[KEY_NAME].Header.Caption = "Название";
            // Making the name column read-only leaves the check cell as the only editable one.
            windowsGrid.Columns[KEY_NAME].CellActivation = MonoActivation.NoEdit;
            windowsGrid.Columns[KEY_FORM].Header.Caption = "~H_MonoForm";

            GridUtils.ConfigureLite(windowsGrid);
            GridUtils.SetColumnProperties(windowsGrid, false, true);
        }

        /// <summary>
        /// Обработчик события, возникающего после того как значение в ячейке грида изменилось
        /// </summary>
        private void data_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Only edits of the check column change the selection list.
            if (!e.Column.ColumnName.Equals(KEY_CHECKED)) return;

            // ColumnChanged is raised after the value is stored, so the row already holds the new
            // check state here.
            if ((bool)e.Row[e.Column])
            {
                m_checkedRows.Add(e.Row);
            } else
            {
                m_checkedRows.Remove(e.Row);
            }

            // For example, checking rows A and B gives Count 2 and disables activation, and
            // unchecking B brings Count back to 1 and enables it again.
            activateButton.Enabled = m_checkedRows.Count < 2;
        }

        /// <summary>
        /// Обработчик нажатия кнопки "Активировать"
        /// </summary>
        private void activateButton_Click(object sender, EventArgs e)
        {
            // Checked rows take priority, and the first row in the order it was checked is the one
            // used.
            if (m_checkedRows.Count > 0)
            {
                ActivateForm((MonoForm)m_checkedRows[0][KEY_FORM]);
            }
            else if (windowsGrid.ActiveRow == null)
            {
                // With no active row, a window is activated only if the grid has exactly one row;
                // with zero or several rows nothing happens.
                if (windowsGrid.Rows.Count == 1)
                {
                    ActivateForm((MonoForm)windowsGrid.Rows[0].Cells[KEY_FORM].Value);
                }
            }
            else
            {
                ActivateForm((MonoForm)windowsGrid.ActiveRow.Cells[KEY_FORM].Value);
            }
        }

        private static void ActivateForm(MonoForm form)
        {
        }

        /// <summary>
        /// Обработчик события, возникающего при нажатии кнопки "Закрыть окно(а)"
        /// </summary>
        private void closeWindowsButton_Click(object sender, EventArgs e)
        {
            if (m_checkedRows.Count > 0)
            {
                // Each pass closes the first checked form, deletes its row and drops it from the
                // list, until the list is empty.
                while (m_checkedRows.Count > 0)
                {
                    ((MonoForm)m_checkedRows[0][KEY_FORM]).Close();
                    m_data.Rows.Remove(m_checkedRows[0]);
                    m_checkedRows.RemoveAt(0);
                }
            }
            else if (windowsGrid.ActiveRow != null)
            {
                // The grid row index is used directly as the table row index, so this relies on
                // the grid showing rows in table order.
                DataRow row = m_data.Rows[windowsGrid.ActiveRow.Index];
                ((MonoForm)row[KEY_FORM]).Close();
                m_data.Rows.Remove(row);
            }

            // Commits the row removals so the table again has no pending changes.
            m_data.AcceptChanges();
            // Closing all checked rows empties the list, so the button is enabled again after the
            // loop.
            activateButton.Enabled = m_checkedRows.Count < 2;
        }

        /// <summary>
        /// Обработчик события, возникающего при нажатии кнопки "Oк"
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {

        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// FormWindowsList_Load is attached here, so grid binding waits until the form loads.
        /// </summary>
        private void InitializeComponent()
        {
            MonoAppearance appearance1 = new MonoAppearance();
            this.activateButton = new MonoButton();
            this.closeWindowsButton = new MonoButton();
            this.okButton = new MonoButton();
            this.ksPanel1 = new KSPanel();
            this.windowsGrid = new MonoGridControl();
            this.ksPanel1.SuspendLayout();
            ((ISupportInitialize)this.windowsGrid).BeginInit();
            this.SuspendLayout();
            // 
            // activateButton
            // 
            this.activateButton.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
            this.activateButton.Location = new System.Drawing.Point(442, 8);
            this.activateButton.Name = "activateButton";
            this.activateButton.Size = new System.Drawing.Size(100, 23);
            this.activateButton.TabIndex = 2;
            this.activateButton.Text = "&Активировать";
            this.activateButton.Click += new EventHandler(this.activateButton_Click);
            // 
            // closeWindowsButton
            // 
            this.closeWindowsButton.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
            this.closeWindowsButton.Location = new System.Drawing.Point(442, 37);
            this.closeWindowsButton.Name = "closeWindowsButton";
            this.closeWindowsButton.Size = new System.Drawing.Size(100, 23);
            this.closeWindowsButton.TabIndex = 3;
            this.closeWindowsButton.Text = "Закрыть окно(а)";
            this.closeWindowsButton.Click += new EventHandler(this.closeWindowsButton_Click);
            // 
            // okButton
            // 
            this.okButton.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.okButton.DialogResult = MonoDialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(442, 298);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(100, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "&ОК";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.windowsGrid);
            this.ksPanel1.Controls.Add(this.closeWindowsButton);
            this.ksPanel1.Controls.Add(this.activateButton);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(551, 333);
            this.ksPanel1.TabIndex = 4;
            // 
            // windowsGrid
            // 
            this.windowsGrid.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.windowsGrid.Location = new System.Drawing.Point(8, 8);
            this.windowsGrid.Name = "windowsGrid";
            this.windowsGrid.Size = new System.Drawing.Size(429, 283);
            this.windowsGrid.TabIndex = 1;
            this.windowsGrid.Text = "ultraGrid1";
            // 
            // FormWindowsList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.Size = new System.Drawing.Size(551, 333);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.ksPanel1);
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(320, 240);
            this.Name = "FormWindowsList";
            this.Text = "Окна";
            this.Load += new EventHandler(this.FormWindowsList_Load);
            this.ksPanel1.ResumeLayout(false);
            ((ISupportInitialize)this.windowsGrid).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
