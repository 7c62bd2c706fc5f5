using System;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
	public class FormMigrateUsersSelect : Form
	{
		private System.ComponentModel.IContainer components;
		private UltraStatusBar usbDictionary;

		private UltraToolbarsManager			utmDictionary;
		private System.Windows.Forms.Panel FormDictionary_Fill_Panel;
		private UltraButton ubCancel;
		private UltraButton ubOK;
		private UltraGrid ugDictionary;
		private UltraToolbarsDockArea		_FormDictionary_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea		_FormDictionary_Toolbars_Dock_Area_Right ;
		private UltraToolbarsDockArea		_FormDictionary_Toolbars_Dock_Area_Top ;
		private	UltraToolbarsDockArea		_FormDictionary_Toolbars_Dock_Area_Bottom ;

		private System.Windows.Forms.Button btUnselectAll;
		private System.Windows.Forms.Button btSelectAll;

		private Core.WinViews.Controls.KSPanel ksPanel1;
		private readonly System.Data.DataSet m_usersData;

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region InitializeComponent()
		private void InitializeComponent()
		{			
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMigrateUsersSelect));
			this.usbDictionary = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.FormDictionary_Fill_Panel = new System.Windows.Forms.Panel();
			this.btUnselectAll = new System.Windows.Forms.Button();
			this.btSelectAll = new System.Windows.Forms.Button();
			this.ubCancel = new Infragistics.Win.Misc.UltraButton();
			this.ubOK = new Infragistics.Win.Misc.UltraButton();
			this.ugDictionary = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this._FormDictionary_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.utmDictionary = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._FormDictionary_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormDictionary_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormDictionary_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
			this.FormDictionary_Fill_Panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ugDictionary)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.utmDictionary)).BeginInit();
			this.SuspendLayout();
			// 
			// usbDictionary
			// 
			this.usbDictionary.Location = new System.Drawing.Point(0, 322);
			this.usbDictionary.Name = "usbDictionary";
			this.usbDictionary.Size = new System.Drawing.Size(720, 23);
			this.usbDictionary.TabIndex = 0;
			this.usbDictionary.Text = "usbDictionary";
			// 
			// FormDictionary_Fill_Panel
			// 
			this.FormDictionary_Fill_Panel.Controls.Add(this.btUnselectAll);
			this.FormDictionary_Fill_Panel.Controls.Add(this.btSelectAll);
			this.FormDictionary_Fill_Panel.Controls.Add(this.ubCancel);
			this.FormDictionary_Fill_Panel.Controls.Add(this.ubOK);
			this.FormDictionary_Fill_Panel.Controls.Add(this.ugDictionary);
			this.FormDictionary_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
			this.FormDictionary_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FormDictionary_Fill_Panel.Location = new System.Drawing.Point(0, 0);
			this.FormDictionary_Fill_Panel.Name = "FormDictionary_Fill_Panel";
			this.FormDictionary_Fill_Panel.Size = new System.Drawing.Size(720, 322);
			this.FormDictionary_Fill_Panel.TabIndex = 1;
			// 
			// btUnselectAll
			// 
			this.btUnselectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btUnselectAll.Location = new System.Drawing.Point(99, 293);
			this.btUnselectAll.Name = "btUnselectAll";
			this.btUnselectAll.Size = new System.Drawing.Size(107, 23);
			this.btUnselectAll.TabIndex = 2;
			this.btUnselectAll.Text = "Разотметить все";
			this.btUnselectAll.UseVisualStyleBackColor = true;
			this.btUnselectAll.Click += new System.EventHandler(this.UnselectAllButton_Click);
			// 
			// btSelectAll
			// 
			this.btSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btSelectAll.Location = new System.Drawing.Point(4, 293);
			this.btSelectAll.Name = "btSelectAll";
			this.btSelectAll.Size = new System.Drawing.Size(89, 23);
			this.btSelectAll.TabIndex = 1;
			this.btSelectAll.Text = "Отметить все";
			this.btSelectAll.UseVisualStyleBackColor = true;
			this.btSelectAll.Click += new System.EventHandler(this.SelectAllButton_Click);
			// 
			// ubCancel
			// 
			this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
			this.ubCancel.Location = new System.Drawing.Point(633, 293);
			this.ubCancel.Name = "ubCancel";
			this.ubCancel.Size = new System.Drawing.Size(75, 23);
			this.ubCancel.TabIndex = 4;
			this.ubCancel.Text = "Отмена";
			this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			// 
			// ubOK
			// 
			this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
			this.ubOK.Location = new System.Drawing.Point(552, 293);
			this.ubOK.Name = "ubOK";
			this.ubOK.Size = new System.Drawing.Size(75, 23);
			this.ubOK.TabIndex = 3;
			this.ubOK.Text = "ОК";
			this.ubOK.Click += new System.EventHandler(this.Dictionary_OKButton_Click);
			// 
			// ugDictionary
			// 
			this.ugDictionary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.ugDictionary.DisplayLayout.Appearance = appearance1;
			this.ugDictionary.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.ugDictionary.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance2.BorderColor = System.Drawing.SystemColors.Window;
			this.ugDictionary.DisplayLayout.GroupByBox.Appearance = appearance2;
			appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ugDictionary.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
			this.ugDictionary.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance4.BackColor2 = System.Drawing.SystemColors.Control;
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ugDictionary.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
			this.ugDictionary.DisplayLayout.MaxColScrollRegions = 1;
			this.ugDictionary.DisplayLayout.MaxRowScrollRegions = 1;
			appearance5.BackColor = System.Drawing.SystemColors.Window;
			appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ugDictionary.DisplayLayout.Override.ActiveCellAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.Highlight;
			appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.ugDictionary.DisplayLayout.Override.ActiveRowAppearance = appearance6;
			this.ugDictionary.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.ugDictionary.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance7.BackColor = System.Drawing.SystemColors.Window;
			this.ugDictionary.DisplayLayout.Override.CardAreaAppearance = appearance7;
			appearance8.BorderColor = System.Drawing.Color.Silver;
			appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.ugDictionary.DisplayLayout.Override.CellAppearance = appearance8;
			this.ugDictionary.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.ugDictionary.DisplayLayout.Override.CellPadding = 0;
			appearance9.BackColor = System.Drawing.SystemColors.Control;
			appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance9.BorderColor = System.Drawing.SystemColors.Window;
			this.ugDictionary.DisplayLayout.Override.GroupByRowAppearance = appearance9;
			appearance10.TextHAlignAsString = "Left";
			this.ugDictionary.DisplayLayout.Override.HeaderAppearance = appearance10;
			this.ugDictionary.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.ugDictionary.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance11.BackColor = System.Drawing.SystemColors.Window;
			appearance11.BorderColor = System.Drawing.Color.Silver;
			this.ugDictionary.DisplayLayout.Override.RowAppearance = appearance11;
			this.ugDictionary.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ugDictionary.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
			this.ugDictionary.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.ugDictionary.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.ugDictionary.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.ugDictionary.Location = new System.Drawing.Point(3, 12);
			this.ugDictionary.Name = "ugDictionary";
			this.ugDictionary.Size = new System.Drawing.Size(705, 275);
			this.ugDictionary.TabIndex = 0;
			this.ugDictionary.Text = "ultraGrid1";
			// 
			// _FormDictionary_Toolbars_Dock_Area_Left
			// 
			this._FormDictionary_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormDictionary_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._FormDictionary_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._FormDictionary_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormDictionary_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
			this._FormDictionary_Toolbars_Dock_Area_Left.Name = "_FormDictionary_Toolbars_Dock_Area_Left";
			this._FormDictionary_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 322);
			this._FormDictionary_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmDictionary;
			// 
			// utmDictionary
			// 
			this.utmDictionary.DesignerFlags = 1;
			this.utmDictionary.DockWithinContainer = this;
			this.utmDictionary.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
			// 
			// _FormDictionary_Toolbars_Dock_Area_Right
			// 
			this._FormDictionary_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormDictionary_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._FormDictionary_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._FormDictionary_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormDictionary_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(720, 0);
			this._FormDictionary_Toolbars_Dock_Area_Right.Name = "_FormDictionary_Toolbars_Dock_Area_Right";
			this._FormDictionary_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 322);
			this._FormDictionary_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmDictionary;
			// 
			// _FormDictionary_Toolbars_Dock_Area_Top
			// 
			this._FormDictionary_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormDictionary_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._FormDictionary_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._FormDictionary_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormDictionary_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._FormDictionary_Toolbars_Dock_Area_Top.Name = "_FormDictionary_Toolbars_Dock_Area_Top";
			this._FormDictionary_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(720, 0);
			this._FormDictionary_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmDictionary;
			// 
			// _FormDictionary_Toolbars_Dock_Area_Bottom
			// 
			this._FormDictionary_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormDictionary_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._FormDictionary_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._FormDictionary_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormDictionary_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 322);
			this._FormDictionary_Toolbars_Dock_Area_Bottom.Name = "_FormDictionary_Toolbars_Dock_Area_Bottom";
			this._FormDictionary_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(720, 0);
			this._FormDictionary_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmDictionary;
			// 
			// ksPanel1
			// 
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(720, 322);
			this.ksPanel1.TabIndex = 7;
			// 
			// FormMigrateUsersSelect
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(720, 345);
			this.Controls.Add(this.FormDictionary_Fill_Panel);
			this.Controls.Add(this.ksPanel1);
			this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._FormDictionary_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this.usbDictionary);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "FormMigrateUsersSelect";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Справочник";
			this.Load += new System.EventHandler(this.FormMigrateUsersSelect_Load);
			this.FormDictionary_Fill_Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ugDictionary)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.utmDictionary)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		public FormMigrateUsersSelect(System.Data.DataSet usersData)
		{
			#region Required for Windows Form Designer support
			InitializeComponent();
			m_usersData = usersData;
			#endregion
		}
		private void FormMigrateUsersSelect_Load(object sender, System.EventArgs e)
		{
		  ugDictionary.DisplayLayout.GroupByBox.Hidden = true;

		  ugDictionary.DataSource = m_usersData;
		  ugDictionary.DisplayLayout.Bands[0].Columns[0].Width = 40;
		  ugDictionary.DisplayLayout.Bands[0].Columns[0].Header.Caption = "#";
		  ugDictionary.DisplayLayout.Bands[0].Columns[1].Width = 500;
		  ugDictionary.DisplayLayout.Bands[0].Columns[1].Header.Caption = "Имя";
		  ugDictionary.DisplayLayout.Bands[0].Columns[1].CellActivation = Activation.NoEdit;
		  ugDictionary.DisplayLayout.Bands[0].Columns[2].Hidden = true;

		  usbDictionary.Text = "";
		}

		private void UnselectAllButton_Click(object sender, System.EventArgs e)
		{
		}

		private void SelectAllButton_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Нажатие кнопки "Ок"
		/// </summary>
		private void Dictionary_OKButton_Click(object sender, System.EventArgs e)
		{
		}
}
		#endregion
}
