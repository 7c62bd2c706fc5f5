namespace Allabex.Core.MonoViews.Forms
{
    public class FormBookmarkManager : BaseForm
    {
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoEditorButton m_editorButton;

        public Allabex.Core.MonoControls.MonoGtkEditors.MonoEditorButton SearchButton
        {
            get { return m_editorButton; }
            set { m_editorButton = value; }
        }

        public Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor SearchText
        {
            get { return this.txtSearch; }
            set { this.txtSearch = value; }
        }

        public Core.MonoControls.MonoWinTree.MonoTree MonoTree
        {
            get { return this.ultraTree; }
        }

        public Allabex.Core.MonoControls.ToolBar.ToolbarsManager ToolbarsManager
        {
            get { return this.utmBookmarkManager;}
        }

        public Allabex.Core.MonoControls.MonoGtkEditors.MonoEditorButton ButtonSearch
        {
            get { return m_editorButton; }
        }

        public FormBookmarkManager()
        {
            InitializeComponent();
            this.Initialize();
            this.InitializeToolbar();
            this.AddonInitialize();
        }

        private void InitializeToolbar()
        {
            this.utmBookmarkManager.Tools["btnNewFolder"].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("folder_user");
            this.utmBookmarkManager.Tools["btnSubFolder"].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("new_subfolder");
            this.utmBookmarkManager.Tools["btnDelete"].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("delete");
            this.utmBookmarkManager.Tools["btnUp"].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("up");
            this.utmBookmarkManager.Tools["btnDown"].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("down");
            this.utmBookmarkManager.Tools["btnSeparator"].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("separator");
        }

        private void AddonInitialize()
        {
            m_editorButton = new Allabex.Core.MonoControls.MonoGtkEditors.MonoEditorButton();
            m_editorButton.Appearance = new Core.MonoControls.MonoAppearance()
            {
                BackColor = System.Drawing.Color.Transparent
            };
            this.txtSearch.ButtonsRight.Add(m_editorButton);
            m_editorButton.Appearance.Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("zoom32");
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс
        /// должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Требуемый метод для поддержки конструктора - не изменяйте
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            Core.MonoControls.MonoAppearance monoEditorButton1_Appearance = new Core.MonoControls.MonoAppearance();
            Core.MonoControls.ToolBar.Toolbar utmBookmarkManager_Toolbar1 = new Core.MonoControls.ToolBar.Toolbar("utManager");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool1 = new Core.MonoControls.ToolBar.ButtonTool("btnNewFolder");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool2 = new Core.MonoControls.ToolBar.ButtonTool("btnSubFolder");
            Core.MonoControls.ToolBar.PopupMenuTool utmBookmarkManager_Tools_PopupMenuTool1 = new Core.MonoControls.ToolBar.PopupMenuTool("btnDelete");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool3 = new Core.MonoControls.ToolBar.ButtonTool("btnSeparator");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool4 = new Core.MonoControls.ToolBar.ButtonTool("btnUp");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool5 = new Core.MonoControls.ToolBar.ButtonTool("btnDown");
            Core.MonoControls.ToolBar.PopupMenuTool utmBookmarkManager_Tools_PopupMenuTool2 = new Core.MonoControls.ToolBar.PopupMenuTool("popmenuImportExport");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool6 = new Core.MonoControls.ToolBar.ButtonTool("btnUp");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool7 = new Core.MonoControls.ToolBar.ButtonTool("btnDown");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool8 = new Core.MonoControls.ToolBar.ButtonTool("btnNewFolder");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool9 = new Core.MonoControls.ToolBar.ButtonTool("btnSeparator");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool10 = new Core.MonoControls.ToolBar.ButtonTool("btnCollapse");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool11 = new Core.MonoControls.ToolBar.ButtonTool("btnExpand");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool12 = new Core.MonoControls.ToolBar.ButtonTool("btnSubFolder");
            Core.MonoControls.ToolBar.PopupMenuTool utmBookmarkManager_Tools_PopupMenuTool3 = new Core.MonoControls.ToolBar.PopupMenuTool("popmenuImportExport");
            Core.MonoControls.ToolBar.PopupMenuTool utmBookmarkManager_Tools_PopupMenuTool4 = new Core.MonoControls.ToolBar.PopupMenuTool("popmenuImport");
            Core.MonoControls.ToolBar.PopupMenuTool utmBookmarkManager_Tools_PopupMenuTool5 = new Core.MonoControls.ToolBar.PopupMenuTool("popmenuExport");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool13 = new Core.MonoControls.ToolBar.ButtonTool("btnImportFromBase");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool14 = new Core.MonoControls.ToolBar.ButtonTool("btnImportFromFile");
            Core.MonoControls.ToolBar.PopupMenuTool utmBookmarkManager_Tools_PopupMenuTool6 = new Core.MonoControls.ToolBar.PopupMenuTool("popmenuImport");
            Core.MonoControls.ToolBar.PopupMenuTool utmBookmarkManager_Tools_PopupMenuTool8 = new Core.MonoControls.ToolBar.PopupMenuTool("popmenuExport");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool15 = new Core.MonoControls.ToolBar.ButtonTool("btnExportToBase");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool16 = new Core.MonoControls.ToolBar.ButtonTool("btnExportToFile");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool17 = new Core.MonoControls.ToolBar.ButtonTool("btnImportFromBase");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool18 = new Core.MonoControls.ToolBar.ButtonTool("btnImportFromFile");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool19 = new Core.MonoControls.ToolBar.ButtonTool("btnExportToBase");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool20 = new Core.MonoControls.ToolBar.ButtonTool("btnExportToFile");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool21 = new Core.MonoControls.ToolBar.ButtonTool("ButtonTool1");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool22 = new Core.MonoControls.ToolBar.ButtonTool("ButtonTool1");
            Core.MonoControls.ToolBar.PopupMenuTool utmBookmarkManager_Tools_PopupMenuTool7 = new Core.MonoControls.ToolBar.PopupMenuTool("btnDelete");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool23 = new Core.MonoControls.ToolBar.ButtonTool("btnDeleteAll");
            Core.MonoControls.ToolBar.ButtonTool utmBookmarkManager_Tools_ButtonTool24 = new Core.MonoControls.ToolBar.ButtonTool("btnDeleteAll");
            this.txtSearch = new Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this._BaseForm_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.utmBookmarkManager = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._BaseForm_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.btnCancel = new Core.MonoControls.Misc.MonoButton();
            this.ksPanel1  = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ultraTree = new Core.MonoControls.MonoWinTree.MonoTree();
            ((System.ComponentModel.ISupportInitialize)(this.txtSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utmBookmarkManager)).BeginInit();
            ((Core.MonoControls.MonoControl)(this.ksPanel1)).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).BeginInit();
            this.SuspendLayout();
            //
            // txtSearch
            //
            this.txtSearch.Anchor = global::Allabex.Core.MonoControls.MonoAnchorStyles.Top | global::Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.txtSearch.Location = new System.Drawing.Point(411, 3);
            this.txtSearch.Name = "txtSearch";
            monoEditorButton1_Appearance.ForeColor = System.Drawing.Color.Gray;
            this.txtSearch.Size = new System.Drawing.Size(208, 21);
            this.txtSearch.TabIndex = 5;
            //
            // _BaseForm_Toolbars_Dock_Area_Left
            //
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Left)).BackColor = global::System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Left.DockedPosition = global::Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Left)).ForeColor = global::System.Drawing.SystemColors.ControlText;
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Left)).Location = new System.Drawing.Point(0, 27);
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Left)).Name = "_BaseForm_Toolbars_Dock_Area_Left";
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Left)).Size = new System.Drawing.Size(0, 296);
            this._BaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmBookmarkManager;
            //
            // utmBookmarkManager
            //
            utmBookmarkManager_Toolbar1.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            utmBookmarkManager_Tools_ButtonTool1,
            utmBookmarkManager_Tools_ButtonTool2,
            utmBookmarkManager_Tools_PopupMenuTool1,
            utmBookmarkManager_Tools_ButtonTool3,
            utmBookmarkManager_Tools_ButtonTool4,
            utmBookmarkManager_Tools_ButtonTool5,
            utmBookmarkManager_Tools_PopupMenuTool2});
            this.utmBookmarkManager.Toolbars.Add(utmBookmarkManager_Toolbar1);
            utmBookmarkManager_Tools_ButtonTool6.SharedProps.Caption = "Вверх";
            utmBookmarkManager_Tools_ButtonTool6.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.TextOnlyAlways;
            utmBookmarkManager_Tools_ButtonTool7.SharedProps.Caption = "Вниз";
            utmBookmarkManager_Tools_ButtonTool8.SharedProps.Caption = "Новая папка...";
            utmBookmarkManager_Tools_ButtonTool9.SharedProps.Caption = "Новый разделитель";
            utmBookmarkManager_Tools_ButtonTool10.SharedProps.Caption = "Свернуть";
            utmBookmarkManager_Tools_ButtonTool11.SharedProps.Caption = "Развернуть";
            utmBookmarkManager_Tools_ButtonTool12.SharedProps.Caption = "Создать подпапку";
            utmBookmarkManager_Tools_PopupMenuTool3.SharedProps.Caption = "Импорт и Экспорт";
            utmBookmarkManager_Tools_PopupMenuTool3.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            utmBookmarkManager_Tools_PopupMenuTool4,
            utmBookmarkManager_Tools_PopupMenuTool5});
            utmBookmarkManager_Tools_PopupMenuTool6.SharedProps.Caption = "Импорт";
            utmBookmarkManager_Tools_PopupMenuTool6.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            utmBookmarkManager_Tools_ButtonTool13,
            utmBookmarkManager_Tools_ButtonTool14});
            utmBookmarkManager_Tools_PopupMenuTool8.SharedProps.Caption = "Экспорт";
            utmBookmarkManager_Tools_PopupMenuTool8.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            utmBookmarkManager_Tools_ButtonTool15,
            utmBookmarkManager_Tools_ButtonTool16});
            utmBookmarkManager_Tools_ButtonTool17.SharedProps.Caption = "Из базы";
            utmBookmarkManager_Tools_ButtonTool18.SharedProps.Caption = "Из файла...";
            utmBookmarkManager_Tools_ButtonTool19.SharedProps.Caption = "В базу";
            utmBookmarkManager_Tools_ButtonTool20.SharedProps.Caption = "В файл...";
            utmBookmarkManager_Tools_ButtonTool21.SharedProps.Caption = "ButtonTool1";
            utmBookmarkManager_Tools_PopupMenuTool7.SharedProps.Caption = "Удалить";
            utmBookmarkManager_Tools_PopupMenuTool7.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            utmBookmarkManager_Tools_ButtonTool23});
            utmBookmarkManager_Tools_ButtonTool24.SharedProps.Caption = "Удалить все";
            this.utmBookmarkManager.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            utmBookmarkManager_Tools_ButtonTool6,
            utmBookmarkManager_Tools_ButtonTool7,
            utmBookmarkManager_Tools_ButtonTool8,
            utmBookmarkManager_Tools_ButtonTool9,
            utmBookmarkManager_Tools_ButtonTool10,
            utmBookmarkManager_Tools_ButtonTool11,
            utmBookmarkManager_Tools_ButtonTool12,
            utmBookmarkManager_Tools_PopupMenuTool3,
            utmBookmarkManager_Tools_PopupMenuTool6,
            utmBookmarkManager_Tools_PopupMenuTool8,
            utmBookmarkManager_Tools_ButtonTool17,
            utmBookmarkManager_Tools_ButtonTool18,
            utmBookmarkManager_Tools_ButtonTool19,
            utmBookmarkManager_Tools_ButtonTool20,
            utmBookmarkManager_Tools_ButtonTool21,
            utmBookmarkManager_Tools_PopupMenuTool7,
            utmBookmarkManager_Tools_ButtonTool24});
            //
            // _BaseForm_Toolbars_Dock_Area_Right
            //
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Right)).BackColor = global::System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Right.DockedPosition = global::Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Right)).ForeColor = global::System.Drawing.SystemColors.ControlText;
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Right)).Location = new System.Drawing.Point(622, 27);
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Right)).Name = "_BaseForm_Toolbars_Dock_Area_Right";
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Right)).Size = new System.Drawing.Size(0, 296);
            this._BaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmBookmarkManager;
            //
            // _BaseForm_Toolbars_Dock_Area_Top
            //
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Top)).BackColor = global::System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Top.DockedPosition = global::Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Top)).ForeColor = global::System.Drawing.SystemColors.ControlText;
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Top)).Location = new System.Drawing.Point(0, 0);
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Top)).Name = "_BaseForm_Toolbars_Dock_Area_Top";
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Top)).Size = new System.Drawing.Size(622, 27);
            this._BaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmBookmarkManager;
            //
            // _BaseForm_Toolbars_Dock_Area_Bottom
            //
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Bottom)).BackColor = global::System.Drawing.SystemColors.Control;
            this._BaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = global::Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Bottom)).ForeColor = global::System.Drawing.SystemColors.ControlText;
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Bottom)).Location = new System.Drawing.Point(0, 323);
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Bottom)).Name = "_BaseForm_Toolbars_Dock_Area_Bottom";
            ((Core.MonoControls.MonoControl)(this._BaseForm_Toolbars_Dock_Area_Bottom)).Size = new System.Drawing.Size(622, 0);
            this._BaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmBookmarkManager;
            //
            // btnCancel
            //
            this.btnCancel.Anchor = global::Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | global::Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.btnCancel.DialogResult = Core.MonoControls.MonoDialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(535, 261);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Закрыть";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // ksPanel1
            //
            ((Core.MonoControls.MonoContainerControl)(this.ksPanel1)).AutoScroll = false;
            ((Core.MonoControls.MonoControl)(this.ksPanel1)).Controls.Add(this.ultraTree);
            ((Core.MonoControls.MonoControl)(this.ksPanel1)).Controls.Add(this.btnCancel);
            ((Core.MonoControls.MonoControl)(this.ksPanel1)).Dock = global::Allabex.Core.MonoControls.MonoDockStyle.Fill;
            ((Core.MonoControls.MonoControl)(this.ksPanel1)).Location = new System.Drawing.Point(0, 27);
            ((Core.MonoControls.MonoControl)(this.ksPanel1)).Name = "ksPanel1";
            ((Core.MonoControls.MonoControl)(this.ksPanel1)).Size = new System.Drawing.Size(622, 296);
            ((Core.MonoControls.MonoControl)(this.ksPanel1)).TabIndex = 0;
            //
            // ultraTree
            //
            this.ultraTree.AllowDrop = true;
            this.ultraTree.Anchor = global::Allabex.Core.MonoControls.MonoAnchorStyles.Top | global::Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | global::Allabex.Core.MonoControls.MonoAnchorStyles.Left | global::Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.ultraTree.Location = new System.Drawing.Point(3, 0);
            this.ultraTree.Name = "ultraTree";
            this.ultraTree.Size = new System.Drawing.Size(616, 255);
            this.ultraTree.TabIndex = 2;
            //
            // FormBookmarkManager
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CancelButton = this.btnCancel;

            this.Size = new System.Drawing.Size(622, 323);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Top);
            this.MinimumSize = new System.Drawing.Size(630, 350);
            this.Name = "FormBookmarkManager";
            this.Text = "Управление закладками";
            ((System.ComponentModel.ISupportInitialize)(this.txtSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utmBookmarkManager)).EndInit();
            ((Core.MonoControls.MonoControl)(this.ksPanel1)).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager utmBookmarkManager;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;
        private Core.MonoControls.Misc.MonoButton btnCancel;
        private Core.MonoControls.MonoWinTree.MonoTree ultraTree;
        private Core.MonoControls.MonoGtkEditors.MonoTextEditor txtSearch;
    }
}
