namespace Allabex.Budget.MonoViews.UI
{
	partial class DispenseVariantView
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        private void InitializeComponent()
        {
          this.components = new System.ComponentModel.Container();
          Allabex.Core.MonoControls.ToolBar.Toolbar toolbar2 = new Allabex.Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
          Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool3 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUp");
          Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool4 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnDown");
          Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUp");
          Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool2 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnDown");
          Allabex.Core.MonoControls.MonoWinTabControl.MonoTab monoTab2 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTab();
          Allabex.Core.MonoControls.MonoWinTabControl.MonoTab monoTab1 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTab();
          this.ultraTabPageControl1 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTabPageControl();
          this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
          this.ultraGroupBox2 = new Allabex.Core.MonoControls.Misc.MonoGroupBox();
          this.uceFormula = new Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor();
          this.ultraLabel2 = new Allabex.Core.MonoControls.MonoLabel();
          this.uteFormula = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
          this.SumsTree = new Allabex.Core.MonoControls.MonoWinTree.MonoTree();
          this.ksControlPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
          this._KSControlPanel_Toolbars_Dock_Area_1_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
          this.utmTreeToolbarsManager = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
          this._KSControlPanel_Toolbars_Dock_Area_1_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
          this._KSControlPanel_Toolbars_Dock_Area_1_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
          this._KSControlPanel_Toolbars_Dock_Area_1_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
          this.ultraGroupBox1 = new Allabex.Core.MonoControls.Misc.MonoGroupBox();
          this.ksGridMeasure = new Allabex.Core.MonoViews.Controls.KSCtrlGrid2();
          this.ultraTabPageControl2 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTabPageControl();
          this.ksPanel2 = new Allabex.Core.MonoViews.Controls.KSPanel();
          this.ceForbidden = new Allabex.Meta.MonoViews.KSControls.KSCheckEditor2();
          this.ultraLabel7 = new Allabex.Core.MonoControls.MonoLabel();
          this.ultraLabel8 = new Allabex.Core.MonoControls.MonoLabel();
          this.tbAccount1Types = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
          this.tbCorr1Types = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
          this.ultraLabel5 = new Allabex.Core.MonoControls.MonoLabel();
          this.ultraLabel4 = new Allabex.Core.MonoControls.MonoLabel();
          this.ultraLabel3 = new Allabex.Core.MonoControls.MonoLabel();
          this.tbMoneyTypes = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
          this.tbAccount2Types = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
          this.tbCorr2Types = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
          this.ultraToolbarsManager = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
          this._KSControlPanel_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
          this._KSControlPanel_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
          this.ultraTabControl1 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTabControl();
          this.ultraTabSharedControlsPage1 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTabSharedControlsPage();
          this.uteName = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
          this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
          // 
          // ultraTabPageControl1
          // 
          this.ultraTabPageControl1.Controls.Add(this.ksPanel1);
          this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
          this.ultraTabPageControl1.Name = "ultraTabPageControl1";
          this.ultraTabPageControl1.Size = new System.Drawing.Size(1050, 596);
          // 
          // ksPanel1
          // 
          this.ksPanel1.AutoScroll = false;
          this.ksPanel1.Controls.Add(this.ultraGroupBox2);
          this.ksPanel1.Controls.Add(this.ultraGroupBox1);
          this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
          this.ksPanel1.Location = new System.Drawing.Point(0, 0);
          this.ksPanel1.Name = "ksPanel1";
          this.ksPanel1.Size = new System.Drawing.Size(1050, 596);
          this.ksPanel1.TabIndex = 0;
          // 
          // ultraGroupBox2
          // 
          this.ultraGroupBox2.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.ultraGroupBox2.Controls.Add(this.uceFormula);
          this.ultraGroupBox2.Controls.Add(this.ultraLabel2);
          this.ultraGroupBox2.Controls.Add(this.uteFormula);
          this.ultraGroupBox2.Controls.Add(this.SumsTree);
          this.ultraGroupBox2.Controls.Add(this.ksControlPanel1);
          this.ultraGroupBox2.Location = new System.Drawing.Point(8, 197);
          this.ultraGroupBox2.Name = "ultraGroupBox2";
          this.ultraGroupBox2.Size = new System.Drawing.Size(1033, 388);
          this.ultraGroupBox2.TabIndex = 15;
          this.ultraGroupBox2.Text = "Суммы";
          // 
          // uceFormula
          // 
          this.uceFormula.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.uceFormula.Location = new System.Drawing.Point(458, 16);
          this.uceFormula.Name = "uceFormula";
          this.uceFormula.Size = new System.Drawing.Size(566, 21);
          this.uceFormula.TabIndex = 8;
          // 
          // ultraLabel2
          // 
          this.ultraLabel2.BackColor = System.Drawing.Color.Transparent;
          this.ultraLabel2.Location = new System.Drawing.Point(458, 16);
          this.ultraLabel2.Name = "ultraLabel2";
          this.ultraLabel2.Size = new System.Drawing.Size(408, 21);
          this.ultraLabel2.TabIndex = 5;
          this.ultraLabel2.Text = "Формула расчета";
          // 
          // uteFormula
          // 
          this.uteFormula.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.uteFormula.AutoSize = false;
          this.uteFormula.Location = new System.Drawing.Point(458, 43);
          this.uteFormula.Multiline = true;
          this.uteFormula.Name = "uteFormula";
          this.uteFormula.Size = new System.Drawing.Size(566, 336);
          this.uteFormula.TabIndex = 7;
          // 
          // SumsTree
          // 
          this.SumsTree.AllowDrop = true;
          this.SumsTree.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left))));
          this.SumsTree.Location = new System.Drawing.Point(7, 43);
          this.SumsTree.Name = "SumsTree";
          this.SumsTree.Size = new System.Drawing.Size(445, 336);
          this.SumsTree.TabIndex = 6;
          // 
          // ksControlPanel1
          // 
          this.ksControlPanel1.AutoScroll = false;
          this.ksControlPanel1.Controls.Add(this._KSControlPanel_Toolbars_Dock_Area_1_Left);
          this.ksControlPanel1.Controls.Add(this._KSControlPanel_Toolbars_Dock_Area_1_Right);
          this.ksControlPanel1.Controls.Add(this._KSControlPanel_Toolbars_Dock_Area_1_Bottom);
          this.ksControlPanel1.Controls.Add(this._KSControlPanel_Toolbars_Dock_Area_1_Top);
          this.ksControlPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
          this.ksControlPanel1.Location = new System.Drawing.Point(3, 16);
          this.ksControlPanel1.Name = "ksControlPanel1";
          this.ksControlPanel1.Size = new System.Drawing.Size(1027, 369);
          this.ksControlPanel1.TabIndex = 5;
          // 
          // _KSControlPanel_Toolbars_Dock_Area_1_Left
          // 
          this._KSControlPanel_Toolbars_Dock_Area_1_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
          this._KSControlPanel_Toolbars_Dock_Area_1_Left.ForeColor = System.Drawing.SystemColors.ControlText;
          this._KSControlPanel_Toolbars_Dock_Area_1_Left.Location = new System.Drawing.Point(0, 0);
          this._KSControlPanel_Toolbars_Dock_Area_1_Left.Name = "_KSControlPanel_Toolbars_Dock_Area_1_Left";
          this._KSControlPanel_Toolbars_Dock_Area_1_Left.Size = new System.Drawing.Size(0, 369);
          this._KSControlPanel_Toolbars_Dock_Area_1_Left.ToolbarsManager = this.utmTreeToolbarsManager;
          // 
          // utmTreeToolbarsManager
          // 
          toolbar2.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool3,
            buttonTool4});
          this.utmTreeToolbarsManager.Toolbars.Add(toolbar2);
          buttonTool1.SharedProps.Caption = "Переместить вверх";
          buttonTool2.SharedProps.Caption = "Переместить вниз";
          this.utmTreeToolbarsManager.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool1,
            buttonTool2});
          // 
          // _KSControlPanel_Toolbars_Dock_Area_1_Right
          // 
          this._KSControlPanel_Toolbars_Dock_Area_1_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
          this._KSControlPanel_Toolbars_Dock_Area_1_Right.ForeColor = System.Drawing.SystemColors.ControlText;
          this._KSControlPanel_Toolbars_Dock_Area_1_Right.Location = new System.Drawing.Point(1027, 0);
          this._KSControlPanel_Toolbars_Dock_Area_1_Right.Name = "_KSControlPanel_Toolbars_Dock_Area_1_Right";
          this._KSControlPanel_Toolbars_Dock_Area_1_Right.Size = new System.Drawing.Size(0, 369);
          this._KSControlPanel_Toolbars_Dock_Area_1_Right.ToolbarsManager = this.utmTreeToolbarsManager;
          // 
          // _KSControlPanel_Toolbars_Dock_Area_1_Bottom
          // 
          this._KSControlPanel_Toolbars_Dock_Area_1_Bottom.BackColor = System.Drawing.SystemColors.Control;
          this._KSControlPanel_Toolbars_Dock_Area_1_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
          this._KSControlPanel_Toolbars_Dock_Area_1_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
          this._KSControlPanel_Toolbars_Dock_Area_1_Bottom.Location = new System.Drawing.Point(0, 369);
          this._KSControlPanel_Toolbars_Dock_Area_1_Bottom.Name = "_KSControlPanel_Toolbars_Dock_Area_1_Bottom";
          this._KSControlPanel_Toolbars_Dock_Area_1_Bottom.Size = new System.Drawing.Size(1027, 0);
          this._KSControlPanel_Toolbars_Dock_Area_1_Bottom.ToolbarsManager = this.utmTreeToolbarsManager;
          // 
          // _KSControlPanel_Toolbars_Dock_Area_1_Top
          // 
          this._KSControlPanel_Toolbars_Dock_Area_1_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
          this._KSControlPanel_Toolbars_Dock_Area_1_Top.ForeColor = System.Drawing.SystemColors.ControlText;
          this._KSControlPanel_Toolbars_Dock_Area_1_Top.Location = new System.Drawing.Point(0, 0);
          this._KSControlPanel_Toolbars_Dock_Area_1_Top.Name = "_KSControlPanel_Toolbars_Dock_Area_1_Top";
          this._KSControlPanel_Toolbars_Dock_Area_1_Top.Size = new System.Drawing.Size(1027, 0);
          this._KSControlPanel_Toolbars_Dock_Area_1_Top.ToolbarsManager = this.utmTreeToolbarsManager;
          // 
          // ultraGroupBox1
          // 
          this.ultraGroupBox1.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.ultraGroupBox1.Controls.Add(this.ksGridMeasure);
          this.ultraGroupBox1.Location = new System.Drawing.Point(8, 10);
          this.ultraGroupBox1.Name = "ultraGroupBox1";
          this.ultraGroupBox1.Size = new System.Drawing.Size(1033, 181);
          this.ultraGroupBox1.TabIndex = 14;
          this.ultraGroupBox1.Text = "Показатели";
          // 
          // ksGridMeasure
          // 
          this.ksGridMeasure.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
          this.ksGridMeasure.EnabledGroup = false;
          this.ksGridMeasure.Location = new System.Drawing.Point(3, 16);
          this.ksGridMeasure.MultiBand = false;
          this.ksGridMeasure.Name = "ksGridMeasure";
          this.ksGridMeasure.ProfileEnabled = false;
          this.ksGridMeasure.ProfileKey = null;
          this.ksGridMeasure.Size = new System.Drawing.Size(1027, 162);
          this.ksGridMeasure.SyncFilterWithGroup = false;
          this.ksGridMeasure.TabIndex = 0;
          // 
          // ultraTabPageControl2
          // 
          this.ultraTabPageControl2.Controls.Add(this.ksPanel2);
          this.ultraTabPageControl2.Location = new System.Drawing.Point(1, 23);
          this.ultraTabPageControl2.Name = "ultraTabPageControl2";
          this.ultraTabPageControl2.Size = new System.Drawing.Size(1050, 596);
          // 
          // ksPanel2
          // 
          this.ksPanel2.AutoScroll = false;
          this.ksPanel2.Controls.Add(this.ceForbidden);
          this.ksPanel2.Controls.Add(this.ultraLabel7);
          this.ksPanel2.Controls.Add(this.ultraLabel8);
          this.ksPanel2.Controls.Add(this.tbAccount1Types);
          this.ksPanel2.Controls.Add(this.tbCorr1Types);
          this.ksPanel2.Controls.Add(this.ultraLabel5);
          this.ksPanel2.Controls.Add(this.ultraLabel4);
          this.ksPanel2.Controls.Add(this.ultraLabel3);
          this.ksPanel2.Controls.Add(this.tbMoneyTypes);
          this.ksPanel2.Controls.Add(this.tbAccount2Types);
          this.ksPanel2.Controls.Add(this.tbCorr2Types);
          this.ksPanel2.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
          this.ksPanel2.Location = new System.Drawing.Point(0, 0);
          this.ksPanel2.Name = "ksPanel2";
          this.ksPanel2.Size = new System.Drawing.Size(1050, 596);
          this.ksPanel2.TabIndex = 0;
          // 
          // ceForbidden
          // 
          this.ceForbidden.AllowEmpty = false;
          this.ceForbidden.AltVisible = false;
          this.ceForbidden.AutoSize = true;
          this.ceForbidden.BindingPropertyName = "CheckedValue";
          this.ceForbidden.DictionaryEnabled = false;
          this.ceForbidden.Font = new System.Drawing.Font("Arial", 9F);
          this.ceForbidden.KSControls = null;
          this.ceForbidden.LabelControl = null;
          this.ceForbidden.Location = new System.Drawing.Point(191, 314);
          this.ceForbidden.Name = "ceForbidden";
          this.ceForbidden.OutcomeInfo = null;
          this.ceForbidden.ProfileEnabled = false;
          this.ceForbidden.ProfileKey = null;
          this.ceForbidden.RightToLeft = Allabex.Core.MonoControls.MonoRightToLeft.No;
          this.ceForbidden.Schema = null;
          this.ceForbidden.Size = new System.Drawing.Size(307, 18);
          this.ceForbidden.TabIndex = 11;
          this.ceForbidden.Text = "Запрет редактирования распределяемых данных";
          // 
          // ultraLabel7
          // 
          this.ultraLabel7.BackColor = System.Drawing.Color.Transparent;
          this.ultraLabel7.AutoSize = true;
          this.ultraLabel7.Location = new System.Drawing.Point(11, 83);
          this.ultraLabel7.Name = "ultraLabel7";
          this.ultraLabel7.Size = new System.Drawing.Size(150, 14);
          this.ultraLabel7.TabIndex = 10;
          this.ultraLabel7.Text = "Типы счетов отправителей:";
          // 
          // ultraLabel8
          // 
          this.ultraLabel8.BackColor = System.Drawing.Color.Transparent;
          this.ultraLabel8.AutoSize = true;
          this.ultraLabel8.Location = new System.Drawing.Point(11, 27);
          this.ultraLabel8.Name = "ultraLabel8";
          this.ultraLabel8.Size = new System.Drawing.Size(111, 14);
          this.ultraLabel8.TabIndex = 9;
          this.ultraLabel8.Text = "Типы отправителей:";
          // 
          // tbAccount1Types
          // 
          this.tbAccount1Types.AllowEmpty = false;
          this.tbAccount1Types.AltVisible = false;
          this.tbAccount1Types.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.tbAccount1Types.DictionaryEnabled = false;
          this.tbAccount1Types.DictionaryName = null;
          this.tbAccount1Types.DisableChangeBackColor = false;
          this.tbAccount1Types.DoNotShowSelectForm = false;
          this.tbAccount1Types.KSControls = null;
          this.tbAccount1Types.LabelControl = null;
          this.tbAccount1Types.Location = new System.Drawing.Point(191, 80);
          this.tbAccount1Types.Multiline = true;
          this.tbAccount1Types.Name = "tbAccount1Types";
          this.tbAccount1Types.OutcomeInfo = null;
          this.tbAccount1Types.ProfileKey = null;
          this.tbAccount1Types.SaveTextInProfile = false;
          this.tbAccount1Types.Schema = null;
          this.tbAccount1Types.Size = new System.Drawing.Size(850, 45);
          this.tbAccount1Types.TabIndex = 7;
          this.tbAccount1Types.VisibleFields = null;
          // 
          // tbCorr1Types
          // 
          this.tbCorr1Types.AllowEmpty = false;
          this.tbCorr1Types.AltVisible = false;
          this.tbCorr1Types.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.tbCorr1Types.DictionaryEnabled = false;
          this.tbCorr1Types.DictionaryName = null;
          this.tbCorr1Types.DisableChangeBackColor = false;
          this.tbCorr1Types.DoNotShowSelectForm = false;
          this.tbCorr1Types.KSControls = null;
          this.tbCorr1Types.LabelControl = null;
          this.tbCorr1Types.Location = new System.Drawing.Point(191, 24);
          this.tbCorr1Types.Multiline = true;
          this.tbCorr1Types.Name = "tbCorr1Types";
          this.tbCorr1Types.OutcomeInfo = null;
          this.tbCorr1Types.ProfileKey = null;
          this.tbCorr1Types.SaveTextInProfile = false;
          this.tbCorr1Types.Schema = null;
          this.tbCorr1Types.Size = new System.Drawing.Size(850, 45);
          this.tbCorr1Types.TabIndex = 6;
          this.tbCorr1Types.VisibleFields = null;
          // 
          // ultraLabel5
          // 
          this.ultraLabel5.BackColor = System.Drawing.Color.Transparent;
          this.ultraLabel5.AutoSize = true;
          this.ultraLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
          this.ultraLabel5.Location = new System.Drawing.Point(11, 246);
          this.ultraLabel5.Name = "ultraLabel5";
          this.ultraLabel5.Size = new System.Drawing.Size(165, 16);
          this.ultraLabel5.TabIndex = 5;
          this.ultraLabel5.Text = "Виды средств получателей:";
          // 
          // ultraLabel4
          // 
          this.ultraLabel4.AutoSize = true;
          this.ultraLabel4.Location = new System.Drawing.Point(11, 193);
          this.ultraLabel4.Name = "ultraLabel4";
          this.ultraLabel4.Size = new System.Drawing.Size(144, 14);
          this.ultraLabel4.TabIndex = 4;
          this.ultraLabel4.Text = "Типы счетов получателей:";
          // 
          // ultraLabel3
          // 
          this.ultraLabel3.BackColor = System.Drawing.Color.Transparent;
          this.ultraLabel3.AutoSize = true;
          this.ultraLabel3.Location = new System.Drawing.Point(11, 138);
          this.ultraLabel3.Name = "ultraLabel3";
          this.ultraLabel3.Size = new System.Drawing.Size(106, 14);
          this.ultraLabel3.TabIndex = 3;
          this.ultraLabel3.Text = "Типы получателей:";
          // 
          // tbMoneyTypes
          // 
          this.tbMoneyTypes.AllowEmpty = false;
          this.tbMoneyTypes.AltVisible = false;
          this.tbMoneyTypes.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.tbMoneyTypes.DictionaryEnabled = false;
          this.tbMoneyTypes.DictionaryName = null;
          this.tbMoneyTypes.DisableChangeBackColor = false;
          this.tbMoneyTypes.DoNotShowSelectForm = false;
          this.tbMoneyTypes.KSControls = null;
          this.tbMoneyTypes.LabelControl = null;
          this.tbMoneyTypes.Location = new System.Drawing.Point(191, 245);
          this.tbMoneyTypes.Multiline = true;
          this.tbMoneyTypes.Name = "tbMoneyTypes";
          this.tbMoneyTypes.OutcomeInfo = null;
          this.tbMoneyTypes.ProfileKey = null;
          this.tbMoneyTypes.SaveTextInProfile = false;
          this.tbMoneyTypes.Schema = null;
          this.tbMoneyTypes.Size = new System.Drawing.Size(850, 45);
          this.tbMoneyTypes.TabIndex = 2;
          this.tbMoneyTypes.VisibleFields = null;
          // 
          // tbAccount2Types
          // 
          this.tbAccount2Types.AllowEmpty = false;
          this.tbAccount2Types.AltVisible = false;
          this.tbAccount2Types.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.tbAccount2Types.DictionaryEnabled = false;
          this.tbAccount2Types.DictionaryName = null;
          this.tbAccount2Types.DisableChangeBackColor = false;
          this.tbAccount2Types.DoNotShowSelectForm = false;
          this.tbAccount2Types.KSControls = null;
          this.tbAccount2Types.LabelControl = null;
          this.tbAccount2Types.Location = new System.Drawing.Point(191, 190);
          this.tbAccount2Types.Multiline = true;
          this.tbAccount2Types.Name = "tbAccount2Types";
          this.tbAccount2Types.OutcomeInfo = null;
          this.tbAccount2Types.ProfileKey = null;
          this.tbAccount2Types.SaveTextInProfile = false;
          this.tbAccount2Types.Schema = null;
          this.tbAccount2Types.Size = new System.Drawing.Size(850, 45);
          this.tbAccount2Types.TabIndex = 1;
          this.tbAccount2Types.VisibleFields = null;
          // 
          // tbCorr2Types
          // 
          this.tbCorr2Types.AllowEmpty = false;
          this.tbCorr2Types.AltVisible = false;
          this.tbCorr2Types.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.tbCorr2Types.DictionaryEnabled = false;
          this.tbCorr2Types.DictionaryName = null;
          this.tbCorr2Types.DisableChangeBackColor = false;
          this.tbCorr2Types.DoNotShowSelectForm = false;
          this.tbCorr2Types.KSControls = null;
          this.tbCorr2Types.LabelControl = null;
          this.tbCorr2Types.Location = new System.Drawing.Point(191, 135);
          this.tbCorr2Types.Multiline = true;
          this.tbCorr2Types.Name = "tbCorr2Types";
          this.tbCorr2Types.OutcomeInfo = null;
          this.tbCorr2Types.ProfileKey = null;
          this.tbCorr2Types.SaveTextInProfile = false;
          this.tbCorr2Types.Schema = null;
          this.tbCorr2Types.Size = new System.Drawing.Size(850, 45);
          this.tbCorr2Types.TabIndex = 0;
          this.tbCorr2Types.VisibleFields = null;
          // 
          // _DocumentsDispenseVariantView_Toolbars_Dock_Area_Left
          // 
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Left.Name = "_DocumentsDispenseVariantView_Toolbars_Dock_Area_Left";
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 674);
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
          // 
          // _DocumentsDispenseVariantView_Toolbars_Dock_Area_Right
          // 
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(1060, 0);
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Right.Name = "_DocumentsDispenseVariantView_Toolbars_Dock_Area_Right";
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 674);
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
          // 
          // _DocumentsDispenseVariantView_Toolbars_Dock_Area_Top
          // 
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Top.Name = "_DocumentsDispenseVariantView_Toolbars_Dock_Area_Top";
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(1060, 0);
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
          // 
          // _DocumentsDispenseVariantView_Toolbars_Dock_Area_Bottom
          // 
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 674);
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Bottom.Name = "_DocumentsDispenseVariantView_Toolbars_Dock_Area_Bottom";
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(1060, 0);
          this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
          // 
          // _KSControlPanel_Toolbars_Dock_Area_Right
          // 
          this._KSControlPanel_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
          this._KSControlPanel_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
          this._KSControlPanel_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(981, 0);
          this._KSControlPanel_Toolbars_Dock_Area_Right.Name = "_KSControlPanel_Toolbars_Dock_Area_Right";
          this._KSControlPanel_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 298);
          // 
          // _KSControlPanel_Toolbars_Dock_Area_Left
          // 
          this._KSControlPanel_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
          this._KSControlPanel_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
          this._KSControlPanel_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
          this._KSControlPanel_Toolbars_Dock_Area_Left.Name = "_KSControlPanel_Toolbars_Dock_Area_Left";
          this._KSControlPanel_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 298);
          // 
          // ultraTabControl1
          // 
          this.ultraTabControl1.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
          this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
          this.ultraTabControl1.Location = new System.Drawing.Point(3, 49);
          this.ultraTabControl1.Name = "ultraTabControl1";
          this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
          this.ultraTabControl1.Size = new System.Drawing.Size(1054, 622);
          this.ultraTabControl1.TabIndex = 10;
          monoTab2.TabPage = this.ultraTabPageControl1;
          monoTab2.Text = "Основные настройки";
          monoTab1.TabPage = this.ultraTabPageControl2;
          monoTab1.Text = "Дополнительно";
          this.ultraTabControl1.Tabs.AddRange(new Allabex.Core.MonoControls.MonoWinTabControl.MonoTab[] {
            monoTab2,
            monoTab1});
          // 
          // uteName
          // 
          this.uteName.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
          this.uteName.Location = new System.Drawing.Point(120, 20);
          this.uteName.Name = "uteName";
          this.uteName.Size = new System.Drawing.Size(925, 21);
          this.uteName.TabIndex = 9;
          // 
          // ultraLabel1
          // 
          this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
          this.ultraLabel1.Location = new System.Drawing.Point(15, 20);
          this.ultraLabel1.Name = "ultraLabel1";
          this.ultraLabel1.Size = new System.Drawing.Size(99, 23);
          this.ultraLabel1.TabIndex = 8;
          this.ultraLabel1.Text = "Наименование:";
          // 
          // DispenseVariantView
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
          this.AutoSize = true;
          this.Size = new System.Drawing.Size(1060, 674);
          this.Controls.Add(this.ultraTabControl1);
          this.Controls.Add(this.uteName);
          this.Controls.Add(this.ultraLabel1);
          this.Controls.Add(this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Left);
          this.Controls.Add(this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Right);
          this.Controls.Add(this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Bottom);
          this.Controls.Add(this._DocumentsDispenseVariantView_Toolbars_Dock_Area_Top);
          this.Name = "DispenseVariantView";
          this.Text = "Вариант распределения";
        }
		#endregion

		private Allabex.Core.MonoControls.ToolBar.ToolbarsManager ultraToolbarsManager;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DocumentsDispenseVariantView_Toolbars_Dock_Area_Left;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DocumentsDispenseVariantView_Toolbars_Dock_Area_Right;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DocumentsDispenseVariantView_Toolbars_Dock_Area_Top;
		private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DocumentsDispenseVariantView_Toolbars_Dock_Area_Bottom;
		private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor uteName;
		private Allabex.Core.MonoControls.MonoLabel ultraLabel1;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _KSControlPanel_Toolbars_Dock_Area_Right;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _KSControlPanel_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager utmTreeToolbarsManager;
        private Allabex.Core.MonoControls.MonoWinTabControl.MonoTabControl ultraTabControl1;
        private Allabex.Core.MonoControls.MonoWinTabControl.MonoTabSharedControlsPage ultraTabSharedControlsPage1;
        private Allabex.Core.MonoControls.MonoWinTabControl.MonoTabPageControl ultraTabPageControl1;
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        private Allabex.Core.MonoControls.Misc.MonoGroupBox ultraGroupBox2;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel2;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor uteFormula;
        private Allabex.Core.MonoControls.MonoWinTree.MonoTree SumsTree;
        private Allabex.Core.MonoViews.Controls.KSPanel ksControlPanel1;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _KSControlPanel_Toolbars_Dock_Area_1_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _KSControlPanel_Toolbars_Dock_Area_1_Right;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _KSControlPanel_Toolbars_Dock_Area_1_Bottom;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _KSControlPanel_Toolbars_Dock_Area_1_Top;
        private Allabex.Core.MonoControls.Misc.MonoGroupBox ultraGroupBox1;
        private Allabex.Core.MonoViews.Controls.KSCtrlGrid2 ksGridMeasure;
        private Allabex.Core.MonoControls.MonoWinTabControl.MonoTabPageControl ultraTabPageControl2;
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel2;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel5;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel4;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel3;
        private Allabex.Meta.MonoViews.KSControls.KSTextBox2 tbMoneyTypes;
        private Allabex.Meta.MonoViews.KSControls.KSTextBox2 tbAccount2Types;
        private Allabex.Meta.MonoViews.KSControls.KSTextBox2 tbCorr2Types;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor uceFormula;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel7;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel8;
        private Allabex.Meta.MonoViews.KSControls.KSTextBox2 tbAccount1Types;
        private Allabex.Meta.MonoViews.KSControls.KSTextBox2 tbCorr1Types;
        private Allabex.Meta.MonoViews.KSControls.KSCheckEditor2 ceForbidden;
	}
}
