namespace Allabex.Core.MonoViews.Forms
{
    partial class FormDesktopList : BaseForm
    {
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Allabex.Core.MonoControls.ToolBar.Toolbar toolbar1 = new Allabex.Core.MonoControls.ToolBar.Toolbar("main");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnCreate");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool2 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnDelete");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool3 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnEdit");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool5 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnCopy");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool7 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnLock");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool9 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnMark");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool11 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUnmark");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool12 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnGetFromBase");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool13 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSaveBase");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool15 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSaveBaseUsers");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool popupMenuTool1 = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("pmTools");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool26 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnCreate");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool27 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnDelete");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool28 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnEdit");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool popupMenuTool2 = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("pmTools");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool35 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnImport");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool36 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnExport");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool38 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnProperty");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool popupMenuTool3 = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("btnImportExport");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool41 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnImport");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool42 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnExport");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool45 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnMark");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool47 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUnmark");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool48 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnRefresh");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool49 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnProperty");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool51 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnImportFromBase");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool52 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnExportToBase");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool73 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("-");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool74 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("LabelTool1");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool popupMenuTool4 = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("pmImport");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool75 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnImportFromBase");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool popupMenuTool5 = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("pmExport");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool76 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnExportToBase");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool77 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSendUsers");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool78 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSendUsers");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool79 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnCopy");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool80 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnLock");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool81 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSaveBase");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool82 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSaveBaseUsers");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool83 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnGetFromBase");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool84 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("ButtonTool1");
            Allabex.Core.MonoControls.MonoAppearance monoAppearance1 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance2 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance3 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance4 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance5 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance6 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance7 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance8 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance9 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance10 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance11 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance12 = new Allabex.Core.MonoControls.MonoAppearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDesktopList));
            this._BaseForm_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.utmDesktopList = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._BaseForm_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.btnCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnOK = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.gridDictionary = new Allabex.Core.MonoControls.Grid.MonoGridControl();
            ((System.ComponentModel.ISupportInitialize)(this.utmDesktopList)).BeginInit();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDictionary)).BeginInit();
            this.SuspendLayout();
            // 
            // _BaseForm_Toolbars_Dock_Area_Left
            // 
            this._BaseForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._BaseForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._BaseForm_Toolbars_Dock_Area_Left.Name = "_BaseForm_Toolbars_Dock_Area_Left";
            this._BaseForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 246);
            this._BaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmDesktopList;
            // 
            // utmDesktopList
            // 
            toolbar1.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool5,
            buttonTool7,
            buttonTool9,
            buttonTool11,
            buttonTool12,
            buttonTool13,
            buttonTool15,
            popupMenuTool1});
            this.utmDesktopList.Toolbars.Add(toolbar1);
            buttonTool26.SharedProps.Caption = "Новый";
            buttonTool26.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.TextOnlyAlways;
            buttonTool27.SharedProps.Caption = "Удалить";
            buttonTool27.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.TextOnlyAlways;
            buttonTool28.SharedProps.Caption = "Переименовать";
            buttonTool28.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.TextOnlyAlways;
            popupMenuTool2.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.ImageOnlyOnToolbars;
            popupMenuTool2.SharedProps.ToolTipText = "Инструменты";
            popupMenuTool2.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool35,
            buttonTool36,
            buttonTool38});
            popupMenuTool3.SharedProps.Caption = "Импорт и Экспорт";
            buttonTool41.SharedProps.Caption = "Импорт...";
            buttonTool42.SharedProps.Caption = "Экспорт...";
            buttonTool45.SharedProps.Caption = "Выделить";
            buttonTool45.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.TextOnlyAlways;
            buttonTool47.SharedProps.Caption = "Снять выделение";
            buttonTool48.SharedProps.Caption = "Обновить (Ctrl+R)";
            buttonTool49.SharedProps.Caption = "Настройки...";
            buttonTool49.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.ImageOnlyOnToolbars;
            buttonTool51.SharedProps.Caption = "Из базы...";
            buttonTool52.SharedProps.Caption = "В базу";
            buttonTool73.SharedProps.Caption = "-";
            buttonTool74.SharedProps.Caption = "-";
            buttonTool74.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.TextOnlyAlways;
            popupMenuTool4.SharedProps.Caption = "Импорт";
            popupMenuTool4.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool75});
            popupMenuTool5.SharedProps.Caption = "Экспорт";
            popupMenuTool5.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool76,
            buttonTool77});
            buttonTool78.SharedProps.Caption = "Пользователям...";
            buttonTool79.SharedProps.Caption = "Копировать";
            buttonTool80.SharedProps.Caption = "Системный";
            buttonTool81.SharedProps.Caption = "Сохранить в базу";
            buttonTool82.SharedProps.Caption = "Назначить пользователям";
            buttonTool83.SharedProps.Caption = "Загрузить из базы";
            buttonTool84.SharedProps.Caption = "ButtonTool1";
            this.utmDesktopList.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool26,
            buttonTool27,
            buttonTool28,
            popupMenuTool2,
            popupMenuTool3,
            buttonTool41,
            buttonTool42,
            buttonTool45,
            buttonTool47,
            buttonTool48,
            buttonTool49,
            buttonTool51,
            buttonTool52,
            buttonTool73,
            buttonTool74,
            popupMenuTool4,
            popupMenuTool5,
            buttonTool78,
            buttonTool79,
            buttonTool80,
            buttonTool81,
            buttonTool82,
            buttonTool83,
            buttonTool84});
            // 
            // _BaseForm_Toolbars_Dock_Area_Right
            // 
            this._BaseForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._BaseForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(509, 27);
            this._BaseForm_Toolbars_Dock_Area_Right.Name = "_BaseForm_Toolbars_Dock_Area_Right";
            this._BaseForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 246);
            this._BaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmDesktopList;
            // 
            // _BaseForm_Toolbars_Dock_Area_Top
            // 
            this._BaseForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._BaseForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._BaseForm_Toolbars_Dock_Area_Top.Name = "_BaseForm_Toolbars_Dock_Area_Top";
            this._BaseForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(509, 27);
            this._BaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmDesktopList;
            // 
            // _BaseForm_Toolbars_Dock_Area_Bottom
            // 
            this._BaseForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._BaseForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 273);
            this._BaseForm_Toolbars_Dock_Area_Bottom.Name = "_BaseForm_Toolbars_Dock_Area_Bottom";
            this._BaseForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(509, 0);
            this._BaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmDesktopList;
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.btnCancel);
            this.ksPanel1.Controls.Add(this.btnOK);
            this.ksPanel1.Controls.Add(this.gridDictionary);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 27);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(509, 246);
            this.ksPanel1.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnCancel.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(422, 211);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnOK.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(341, 211);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "Открыть";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // gridDictionary
            // 
            this.gridDictionary.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom)
            | (Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right))));
            monoAppearance1.BackColor = System.Drawing.SystemColors.Window;
            monoAppearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridDictionary.Name = "gridDictionary";
            this.gridDictionary.Size = new System.Drawing.Size(509, 202);
            this.gridDictionary.TabIndex = 3;
            this.gridDictionary.Text = "ultraGrid1";
            // 
            // FormDesktopList
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Size = new System.Drawing.Size(509, 273);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Top);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormDesktopList";
            this.StartPosition = Allabex.Core.MonoControls.MonoFormStartPosition.CenterScreen;
            this.Text = "Менеджер рабочих столов";
            ((System.ComponentModel.ISupportInitialize)(this.utmDesktopList)).EndInit();
            this.ksPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridDictionary)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Allabex.Core.MonoControls.Grid.MonoGridControl gridDictionary;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager utmDesktopList;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;
        private Allabex.Core.MonoControls.Misc.MonoButton btnCancel;
        private Allabex.Core.MonoControls.Misc.MonoButton btnOK;

    }
}
