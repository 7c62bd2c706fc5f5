/*
 * Shows the connection pool of one database in a grid and lets the user end selected connections.
 * The constructor stores the database name, builds the controls and fills the grid through
 * FillGrid, which Refresh and Delete reuse. Delete sends each chosen connection's second column
 * value to the server service and shows the returned titles. If the first fill fails, the form
 * closes itself with an Abort result.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using System.ComponentModel;
using System.Data;

namespace Allabex.SQLAdmin.Forms
{
    public class FormConnectionPool : Form
    {
        /// <summary>
        /// Database name passed to every service call; set once in the constructor.
        /// </summary>
        private string m_database;
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugConnections;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource1;
        private Infragistics.Win.Misc.UltraButton ubCancel;
        private Infragistics.Win.Misc.UltraButton ubDelete;
        private Infragistics.Win.Misc.UltraButton ubRefresh;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceKillProcess;

        public FormConnectionPool(string database)
        {
            m_database = database;
            this.InitializeComponent();
            Allabex.SQLAdmin.Share.Functions.FormInit(this);
            // On failure the result is set to Abort and the form is closed from its Load handler,
            // so showing it as a dialog returns Abort straight away.
            if (!FillGrid())
            {
                MessageBox.Show((IWin32Window) this, "Отсутствует модуль просмотра пула соединений.", "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.DialogResult = DialogResult.Abort;
                this.Load += delegate(object sender, EventArgs e)
                {
                    this.DialogResult = DialogResult.Abort;
                    this.Close();
                };
            }
        }

        private bool FillGrid()
        {
            // A null DataSet is reported as false to the caller. Otherwise source columns 0 to 3
            // of each row go into grid columns 1 to 4, and column 0 starts as an unchecked box.
            DataSet connections = Allabex.SQLAdmin.Share.DbServerService.GetConnections(this.m_database);
            if (connections == null)
                return false;
            this.ugConnections.BeginUpdate();
            this.ultraDataSource1.Rows.Clear();
            foreach (DataRow row in connections.Tables[0].Rows)
                this.ultraDataSource1.Rows.Add((object) new object[5]
        {
          (object) false,
          row[0],
          row[1],
          row[2],
          row[3]
        });
            this.ugConnections.EndUpdate();
            // Every non-bool column is made read-only, so only the checkbox column can be edited.
            IEnumerator enumerator = (IEnumerator)this.ugConnections.DisplayLayout.Bands[0].Columns.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    UltraGridColumn current = (UltraGridColumn)enumerator.Current;
                    if (current.DataType != typeof(bool))
                        current.CellActivation = Activation.NoEdit;
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
            return true;
        }

        private void ubRefresh_Click(object sender, EventArgs e)
        {
            this.FillGrid();
        }

        private void ubDelete_Click(object sender, EventArgs e)
        {
            ArrayList arrayList = new ArrayList();
            // Gathers column 1 of every checked row. If a value is not a string, such as DBNull,
            // the cast throws and the whole delete stops before any call.
            foreach (Infragistics.Win.UltraWinDataSource.UltraDataRow row in (IEnumerable)this.ultraDataSource1.Rows)
            {
                if ((bool)row[0])
                {
                    try
                    {
                        arrayList.Add((object)(string)row[1]);
                        continue;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show((IWin32Window)this, ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }
            }
            // With no checked rows, only the active row is deleted. With no active row either,
            // nothing happens.
            if (arrayList.Count == 0 && this.ugConnections.ActiveRow == null)
                return;
            if (arrayList.Count == 0)
                arrayList.Add((object)(string)this.ugConnections.ActiveRow.Cells[1].Value);
            string str = "";
            foreach (string contextInfo in arrayList)
            {
                DataSet dataSet;
                try
                {
                    dataSet = Allabex.SQLAdmin.Share.DbServerService.DeleteConnection(this.m_database, contextInfo, this.uceKillProcess.Checked);
                }
                catch (Exception ex)
                {
                    MessageBox.Show((IWin32Window)this, ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                // Titles from the first result row of each call build up. A RET_CODE of -1 shows
                // them as an error and skips the remaining connections and the grid refresh.
                str = str + dataSet.Tables[0].Rows[0]["TITLE"].ToString() + "\r\n";
                if ((int)dataSet.Tables[0].Rows[0]["RET_CODE"] == -1)
                {
                    MessageBox.Show((IWin32Window)this, str, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            if (str != "")
                MessageBox.Show((IWin32Window)this, str, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            // Reloads the grid so that ended connections disappear.
            this.FillGrid();
        }

        private void ugConnections_AfterRowActivate(object sender, EventArgs e)
        {
            // Delete works only on a data row, not on grouping rows. ActiveRow is read without a
            // null check.
            this.ubDelete.Enabled = this.ugConnections.ActiveRow.IsDataRow;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The hidden kill-process box starts checked, so DeleteConnection receives true unless
        /// code changes it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = (System.ComponentModel.IContainer)new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("#");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Имя пользователя");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Идентификатор клиента");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Комплекс");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Приложение");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("#");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Имя пользователя");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Идентификатор клиента");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Комплекс");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn5 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Приложение");
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(FormConnectionPool));
            this.ugConnections = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraDataSource1 = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.ubCancel = new Infragistics.Win.Misc.UltraButton();
            this.ubDelete = new Infragistics.Win.Misc.UltraButton();
            this.ubRefresh = new Infragistics.Win.Misc.UltraButton();
            this.uceKillProcess = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ugConnections.BeginInit();
            this.ultraDataSource1.BeginInit();
            this.SuspendLayout();
            this.ugConnections.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ugConnections.DataSource = (object)this.ultraDataSource1;
            appearance1.BackColor = SystemColors.Window;
            appearance1.BorderColor = SystemColors.InactiveCaption;
            this.ugConnections.DisplayLayout.Appearance = appearance1;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 193;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Width = 190;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn4.Width = 179;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn5.Width = 236;
            ultraGridBand1.Columns.AddRange(new Infragistics.Win.UltraWinGrid.UltraGridColumn[5]
      {
        ultraGridColumn1,
        ultraGridColumn2,
        ultraGridColumn3,
        ultraGridColumn4,
        ultraGridColumn5
      });
            this.ugConnections.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.ugConnections.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugConnections.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = SystemColors.ActiveBorder;
            appearance2.BackColor2 = SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = SystemColors.Window;
            this.ugConnections.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = SystemColors.GrayText;
            this.ugConnections.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ugConnections.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = SystemColors.ControlLightLight;
            appearance4.BackColor2 = SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = SystemColors.GrayText;
            this.ugConnections.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.ugConnections.DisplayLayout.MaxColScrollRegions = 1;
            this.ugConnections.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = SystemColors.Window;
            appearance5.ForeColor = SystemColors.ControlText;
            this.ugConnections.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = SystemColors.Highlight;
            appearance6.ForeColor = SystemColors.HighlightText;
            this.ugConnections.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.ugConnections.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ugConnections.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugConnections.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ugConnections.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.ugConnections.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugConnections.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = SystemColors.Window;
            this.ugConnections.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugConnections.DisplayLayout.Override.CellAppearance = appearance8;
            this.ugConnections.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ugConnections.DisplayLayout.Override.CellPadding = 0;
            this.ugConnections.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.HeaderIcons;
            appearance9.BackColor = SystemColors.Control;
            appearance9.BackColor2 = SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = SystemColors.Window;
            this.ugConnections.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.ugConnections.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.ugConnections.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugConnections.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = SystemColors.Window;
            appearance11.BorderColor = Color.Silver;
            this.ugConnections.DisplayLayout.Override.RowAppearance = appearance11;
            this.ugConnections.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = SystemColors.ControlLight;
            this.ugConnections.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.ugConnections.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugConnections.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugConnections.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.ugConnections.Location = new Point(3, 3);
            this.ugConnections.Name = "ugConnections";
            this.ugConnections.Size = new Size(864, 425);
            this.ugConnections.TabIndex = 0;
            this.ugConnections.Text = "ugConnections";
            this.ugConnections.AfterRowActivate += new EventHandler(this.ugConnections_AfterRowActivate);
            ultraDataColumn1.DataType = typeof(bool);
            ultraDataColumn2.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn3.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn4.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn5.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDataSource1.Band.Columns.AddRange(new Infragistics.Win.UltraWinDataSource.UltraDataColumn[5]
      {
        ultraDataColumn1,
        ultraDataColumn2,
        ultraDataColumn3,
        ultraDataColumn4,
        ultraDataColumn5
      });
            this.ultraDataSource1.UseBindingSource = true;
            this.ubCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ubCancel.DialogResult = DialogResult.Cancel;
            this.ubCancel.Location = new Point(792, 434);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new Size(75, 23);
            this.ubCancel.TabIndex = 1;
            this.ubCancel.Text = "Отмена";
            this.ubDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ubDelete.Enabled = false;
            this.ubDelete.Location = new Point(711, 434);
            this.ubDelete.Name = "ubDelete";
            this.ubDelete.Size = new Size(75, 23);
            this.ubDelete.TabIndex = 1;
            this.ubDelete.Text = "Удалить";
            this.ubDelete.Click += new EventHandler(this.ubDelete_Click);
            this.ubRefresh.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ubRefresh.Location = new Point(630, 434);
            this.ubRefresh.Name = "ubRefresh";
            this.ubRefresh.Size = new Size(75, 23);
            this.ubRefresh.TabIndex = 1;
            this.ubRefresh.Text = "Обновить";
            this.ubRefresh.Click += new EventHandler(this.ubRefresh_Click);
            this.uceKillProcess.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.uceKillProcess.Checked = true;
            this.uceKillProcess.CheckState = CheckState.Checked;
            this.uceKillProcess.Location = new Point(12, 436);
            this.uceKillProcess.Name = "uceKillProcess";
            this.uceKillProcess.Size = new Size(612, 20);
            this.uceKillProcess.TabIndex = 2;
            this.uceKillProcess.Text = "Завершать процесс";
            this.uceKillProcess.Visible = false;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = (IButtonControl)this.ubCancel;
            this.ClientSize = new Size(871, 460);
            this.Controls.Add((Control)this.uceKillProcess);
            this.Controls.Add((Control)this.ubRefresh);
            this.Controls.Add((Control)this.ubDelete);
            this.Controls.Add((Control)this.ubCancel);
            this.Controls.Add((Control)this.ugConnections);
            this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            this.Name = "FormConnectionPool";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "<APPTITLE>: Пул соединений";
            this.ugConnections.EndInit();
            this.ultraDataSource1.EndInit();
            this.ResumeLayout(false);
        }
    }
}
