/*
 * A dialog for assigning access rights to the objects of a tree, for a user or group named in a
 * read-only field. The constructor builds the layout in InitializeComponent, then calls
 * Initialize, puts images on toolbar tools looked up by their key constants, and wires up the
 * search box. SetOptions turns each access option into a check editor inside the rights group box,
 * and the editors are exposed through AcsPermissions. Typing in the search box searches the tree
 * from its first root, while F3 or Enter moves on from the active node. Public properties expose
 * the buttons, tree and toolbar manager so outside code can react to them, and the form's KeyDown
 * maps Escape to Cancel and Enter to OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Utils;

namespace Allabex.Core.MonoViews.Forms
{

    /// <summary>
    /// 	Форма назначения прав доступа к объектам комплекса
    /// </summary>
    public class FormAccessObj : BaseForm
    {
        #region Константы

        // Имена элементов панели инструментов
        public const string
            BTOOL_RESET = "btoolReset",
            BTOOL_RESET_CHILD = "btoolResetChild",
            BTOOL_RESET_CURRENT = "btoolResetCurrent",
            BTOOL_SAVE = "btoolSave",
            BTOOL_SET = "btoolSet",
            BTOOL_SET_CHILD = "btoolSetChild",
            BTOOL_SET_CURRENT = "btoolSetCurrent",
            BTOOL_TOOLBAR = "btoolToolbar",

            PTOOL_RESET = "ptoolReset",
            PTOOL_SET = "ptoolSet";

        #endregion



        #region Поля


        
        private MonoButton btnOk;

        private MonoButton btnCancel;

        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;

        private MonoGroupBox ugbBoxes;

        private MonoTree ultraObjTree;

        private MonoLabel label1;

        private MonoTextEditor uteObject;

        private MonoButton btnApply;

        private MonoLabel label2;

        private MonoTextEditor uteSearch;

        /// <summary>
        /// One searcher serves both handlers: text changes search from the first root node, and
        /// F3/Enter search onward from the active node.
        /// </summary>
        private NodeSearcher m_nodeSearcher = new NodeSearcher();

        /// <summary>
        /// Filled only by SetOptions; each editor's Tag holds the AccessOptions.Option it was built
        /// from.
        /// </summary>
        private readonly List<MonoCheckEditor> m_ucEditors = new List<MonoCheckEditor>();

        private ToolbarsDockArea _FormObjAccess_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _FormObjAccess_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _FormObjAccess_Toolbars_Dock_Area_Top;
        private ToolbarsDockArea _FormObjAccess_Toolbars_Dock_Area_Bottom;
        private ToolbarsManager ultraToolbarsManager1;
        private System.ComponentModel.IContainer components = null;

        #endregion



        #region Конструктор

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public FormAccessObj()
        {
            // формирование формы
            InitializeComponent();
            // InitializeComponent must run before the tool lookups below, because the tools are
            // registered in ultraToolbarsManager1 only there.
            Initialize();

            // инициализация панели инструментов
            UltraToolbarsManager1.Tools[BTOOL_SAVE].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("save");
            // Tools are found by key, so each constant must match the key given in
            // InitializeComponent, e.g. PTOOL_SET is "ptoolSet".
            UltraToolbarsManager1.Tools[PTOOL_SET].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("galka");
            UltraToolbarsManager1.Tools[PTOOL_RESET].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("unmark");
            UltraToolbarsManager1.Tools[BTOOL_TOOLBAR].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("design");

            // доп. настройки компонентов
            uteSearch.KeyDown += uteSearch_KeyDown;
            uteSearch.TextChanged += uteSearch_TextChanged;

            Allabex.Core.MonoViews.Utils.TreeUtils.Configure(UltraObjTree);
        }

        #endregion



        #region Свойства

        /// <summary>
        /// Кнопка ОК
        /// </summary>
        public MonoButton BtnOk
        {
            get { return btnOk; }
        }

        /// <summary>
        /// Кнопка применить
        /// </summary>
        public MonoButton BtnApply
        {
            get { return btnApply; }
        }

        /// <summary>
        /// Менеджер панелей инструментов
        /// </summary>
        public ToolbarsManager UltraToolbarsManager1
        {
            get { return ultraToolbarsManager1; }
        }

        /// <summary>
        /// Название объекта
        /// </summary>
        public MonoTextEditor UteObject
        {
            get { return uteObject; }
        }

        /// <summary>
        /// Дерево объектов
        /// </summary>
        public MonoTree UltraObjTree
        {
            get { return ultraObjTree; }
        }

        /// <summary>
        /// Коллекция флагов прав доступа
        /// </summary>
        public List<MonoCheckEditor> AcsPermissions
        {
            // Returns the form's own list instance, not a copy, so callers see every editor added
            // by SetOptions.
            get { return m_ucEditors; }
        }

        /// <summary>
        /// Контейнер для чек-боксов для назначения прав
        /// </summary>
        public MonoGroupBox GroupBox1
        {
            get { return ugbBoxes; }
        }

        #endregion

        /// <summary>
        /// Incremental search runs on every keystroke and starts from UltraObjTree.Nodes[0], so the
        /// tree must already hold nodes when the user types.
        /// </summary>
        private void uteSearch_TextChanged(object sender, EventArgs e)
        {
            var searchEdit = (MonoTextEditor)sender;
            var rootTreeNode = UltraObjTree.Nodes[0];
            var activeTreeNode = UltraObjTree.ActiveNode;
            var searchTreeNode = m_nodeSearcher.FindByText(rootTreeNode, searchEdit.Text, false,
                SearchComplete);
            // The box turns light coral only when there is text and no match; clearing the text
            // restores the default color.
            searchEdit.BackColor = searchTreeNode == null && !string.IsNullOrEmpty(searchEdit.Text)
                ? Color.LightCoral
                : Color.Empty;
            // With no match, the node that was active before the search is re-activated, so the
            // selection does not jump.
            Allabex.Core.MonoViews.Utils.TreeUtils.ActivateNode(UltraObjTree, searchTreeNode ?? activeTreeNode);
        }

        private void SearchComplete()
        {
        }

        /// <summary>
        /// F3 and Enter continue the search from the current node, and focus goes back to the
        /// search box so repeated presses step through the matches.
        /// </summary>
        private void uteSearch_KeyDown(object sender, MonoKeyEventArgs e)
        {
            var searchEdit = (MonoTextEditor)sender;
            switch (e.KeyCode)
            {
                case MonoKeys.F3:
                case MonoKeys.Enter:
                    var activeTreeNode = UltraObjTree.ActiveNode;
                    var searchTreeNode = m_nodeSearcher.FindByText(activeTreeNode, searchEdit.Text, true);
                    Allabex.Core.MonoViews.Utils.TreeUtils.ActivateNode(UltraObjTree, searchTreeNode ?? activeTreeNode);
                    Allabex.Core.MonoViews.Utils.ControlUtils.SetFocus(searchEdit);
                    // Marks the key as consumed so this Enter is treated as a search step.
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Установить права доступа к объектам
        /// </summary>
        /// <param name="options">Доступные для назначения опции</param>
        public void SetOptions(AccessOptions options)
        {
            // Editors are stacked in one column at x=8, each 20 px below the previous one. The
            // third option (indx 2) lands at y = 20 + 2*20 = 60, because Size is set before Height
            // is read.
            int indx = 0;
            // Each call appends to m_ucEditors and the group box without removing editors added
            // earlier.
            foreach (AccessOptions.Option item in options.Items)
            {
                MonoCheckEditor currEditor = new MonoCheckEditor();
                currEditor.ButtonStyle = MonoUIElementButtonStyle.FlatBorderless;
                currEditor.Name = "ultraCheckEditor" + (indx + 1);
                currEditor.Size = new Size(158, 20);
                currEditor.Location = new Point(8, 20 + indx * currEditor.Height);
                currEditor.TabIndex = indx;
                currEditor.Text = item.Name;
                currEditor.BackColor = Color.Transparent;
                // The Tag lets code reading AcsPermissions map a check state back to its option.
                currEditor.Tag = item;

                m_ucEditors.Add(currEditor);
                ugbBoxes.Controls.Add(currEditor);

                indx += 1;
            }
        }

        /// <summary>
        /// Escape always cancels. Any other key is ignored while the search box has focus, so Enter
        /// there searches instead of closing; elsewhere Enter closes with OK.
        /// </summary>
        private void FormAccessObj_KeyDown(object sender, MonoKeyEventArgs e)
        {
            if (e.KeyCode == MonoKeys.Escape)
            {
                DialogResult = MonoDialogResult.Cancel;
                Close();
            }
            else if (uteSearch.Focused)
                return;
            else if (e.KeyCode == MonoKeys.Enter)
            {
                DialogResult = MonoDialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the toolbar manager, which was created with this container, so
            // disposing it also releases the manager.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        protected new void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Allabex.Core.MonoControls.ToolBar.Toolbar toolbar1AllProps = new Allabex.Core.MonoControls.ToolBar.Toolbar("ObjAccessToolbar");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool1AllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolSave");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool popupMenuTool1AllProps = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("ptoolSet");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool popupMenuTool2AllProps = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("ptoolReset");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonToolToolbarAllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolToolbar");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _Button1AllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolSave");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool _PopupMenuTool1AllProps = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("ptoolSet");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _Button2AllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolSet");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _Button3AllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolSetCurrent");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _Button4AllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolSetChild");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool _PopupMenuTool1_1AllProps = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("ptoolReset");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _Button1_1AllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolReset");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _Button2_1AllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolResetCurrent");
            Allabex.Core.MonoControls.ToolBar.ButtonTool _Button3_1AllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolResetChild");
            Allabex.Core.MonoControls.ToolBar.ButtonTool toolbar1_1_1AllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolToolbar");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonSetPermAllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolSet");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonSetCurrPermAllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolSetCurrent");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonSetChildPermAllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolSetChild");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonResetPermAllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolReset");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonResetCurrPermAllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolResetCurrent");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonResetChildPermAllProps = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btoolResetChild");
            this._FormObjAccess_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ultraToolbarsManager1 = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._FormObjAccess_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._FormObjAccess_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._FormObjAccess_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ugbBoxes = new Allabex.Core.MonoControls.Misc.MonoGroupBox();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.label2 = new Allabex.Core.MonoControls.MonoLabel();
            this.uteSearch = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ultraObjTree = new Allabex.Core.MonoControls.MonoWinTree.MonoTree();
            this.label1 = new Allabex.Core.MonoControls.MonoLabel();
            this.uteObject = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.btnApply = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnOk = new Allabex.Core.MonoControls.Misc.MonoButton();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugbBoxes)).BeginInit();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraObjTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteObject)).BeginInit();
            this.SuspendLayout();
            // 
            // _FormObjAccess_Toolbars_Dock_Area_Left
            // 
            this._FormObjAccess_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FormObjAccess_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormObjAccess_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._FormObjAccess_Toolbars_Dock_Area_Left.Name = "_FormObjAccess_Toolbars_Dock_Area_Left";
            this._FormObjAccess_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 466);
            this._FormObjAccess_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ultraToolbarsManager1
            // 
            toolbar1AllProps.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool1AllProps,
            popupMenuTool1AllProps,
            popupMenuTool2AllProps,
            buttonToolToolbarAllProps});
            this.ultraToolbarsManager1.Toolbars.Add(toolbar1AllProps);
            _Button1AllProps.SharedProps.Caption = "Сохранить";
            _PopupMenuTool1AllProps.SharedProps.Caption = "Назначить у всех";
            _PopupMenuTool1AllProps.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.TextOnlyAlways;
            _PopupMenuTool1AllProps.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            _Button2AllProps,
            _Button3AllProps,
            _Button4AllProps});
            _PopupMenuTool1_1AllProps.SharedProps.Caption = "Сбросить у всех";
            _PopupMenuTool1_1AllProps.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.TextOnlyAlways;
            _PopupMenuTool1_1AllProps.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            _Button1_1AllProps,
            _Button2_1AllProps,
            _Button3_1AllProps});
            toolbar1_1_1AllProps.SharedProps.Caption = "Доступ к элементам панели инструментов";
            buttonSetPermAllProps.SharedProps.Caption = "Назначить у всех...";
            buttonSetCurrPermAllProps.SharedProps.Caption = "Назначить у текущего...";
            buttonSetChildPermAllProps.SharedProps.Caption = "Назначить у дочерних объектов...";
            buttonResetPermAllProps.SharedProps.Caption = "Сбросить у всех...";
            buttonResetCurrPermAllProps.SharedProps.Caption = "Сбросить у текущего...";
            buttonResetChildPermAllProps.SharedProps.Caption = "Сбросить у дочерних объектов...";
            this.ultraToolbarsManager1.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            _Button1AllProps,
            _PopupMenuTool1AllProps,
            _PopupMenuTool1_1AllProps,
            toolbar1_1_1AllProps,
            buttonSetPermAllProps,
            buttonSetCurrPermAllProps,
            buttonSetChildPermAllProps,
            buttonResetPermAllProps,
            buttonResetCurrPermAllProps,
            buttonResetChildPermAllProps});
            // 
            // _FormObjAccess_Toolbars_Dock_Area_Right
            // 
            this._FormObjAccess_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormObjAccess_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._FormObjAccess_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormObjAccess_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(692, 27);
            this._FormObjAccess_Toolbars_Dock_Area_Right.Name = "_FormObjAccess_Toolbars_Dock_Area_Right";
            this._FormObjAccess_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 466);
            this._FormObjAccess_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _FormObjAccess_Toolbars_Dock_Area_Top
            // 
            this._FormObjAccess_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FormObjAccess_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._FormObjAccess_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormObjAccess_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormObjAccess_Toolbars_Dock_Area_Top.Name = "_FormObjAccess_Toolbars_Dock_Area_Top";
            this._FormObjAccess_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(692, 27);
            this._FormObjAccess_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _FormObjAccess_Toolbars_Dock_Area_Bottom
            // 
            this._FormObjAccess_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FormObjAccess_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._FormObjAccess_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormObjAccess_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 493);
            this._FormObjAccess_Toolbars_Dock_Area_Bottom.Name = "_FormObjAccess_Toolbars_Dock_Area_Bottom";
            this._FormObjAccess_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(692, 0);
            this._FormObjAccess_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ugbBoxes
            // 
            this.ugbBoxes.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ugbBoxes.Location = new System.Drawing.Point(510, 41);
            this.ugbBoxes.Name = "ugbBoxes";
            this.ugbBoxes.Size = new System.Drawing.Size(175, 385);
            this.ugbBoxes.TabIndex = 21;
            this.ugbBoxes.Text = "Права доступа";
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.label2);
            this.ksPanel1.Controls.Add(this.uteSearch);
            this.ksPanel1.Controls.Add(this.ugbBoxes);
            this.ksPanel1.Controls.Add(this.ultraObjTree);
            this.ksPanel1.Controls.Add(this.label1);
            this.ksPanel1.Controls.Add(this.uteObject);
            this.ksPanel1.Controls.Add(this.btnApply);
            this.ksPanel1.Controls.Add(this.btnCancel);
            this.ksPanel1.Controls.Add(this.btnOk);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 27);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(692, 466);
            this.ksPanel1.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(10, 408);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 23;
            this.label2.Text = "Поиск:";
            // 
            // uteSearch
            // 
            this.uteSearch.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uteSearch.Location = new System.Drawing.Point(58, 404);
            this.uteSearch.Name = "uteSearch";
            this.uteSearch.Size = new System.Drawing.Size(446, 21);
            this.uteSearch.TabIndex = 22;
            // 
            // ultraObjTree
            // 
            this.ultraObjTree.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ultraObjTree.Location = new System.Drawing.Point(7, 41);
            this.ultraObjTree.Name = "ultraObjTree";
            this.ultraObjTree.Size = new System.Drawing.Size(497, 357);
            this.ultraObjTree.TabIndex = 1;
            this.ultraObjTree.UseOsThemes = Allabex.Core.MonoControls.MonoDefaultableBoolean.True;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(10, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 13);
            this.label1.TabIndex = 19;
            this.label1.Text = "Пользователь/Группа:";
            // 
            // uteObject
            // 
            this.uteObject.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uteObject.Location = new System.Drawing.Point(135, 12);
            this.uteObject.Name = "uteObject";
            this.uteObject.ReadOnly = true;
            this.uteObject.Size = new System.Drawing.Size(550, 21);
            this.uteObject.TabIndex = 18;
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(610, 432);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 4;
            this.btnApply.Text = "Применить";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnCancel.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(529, 432);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Отмена";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(448, 432);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "ОК";
            // 
            // FormAccessObj
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(692, 493);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._FormObjAccess_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormObjAccess_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormObjAccess_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormObjAccess_Toolbars_Dock_Area_Bottom);
            this.MinimumSize = new System.Drawing.Size(650, 448);
            this.Name = "FormAccessObj";
            this.Text = "Назначение прав доступа к объектам комплекса";
            this.KeyDown += new Allabex.Core.MonoControls.MonoKeyEventHandler(this.FormAccessObj_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugbBoxes)).EndInit();
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraObjTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteObject)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
