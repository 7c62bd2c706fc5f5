/*
 * Cache-management view: a nested form with a CacheTreeBase tree control under a toolbar, where
 * every tool click goes through one handler. That handler uppercases the tool key and then does
 * one of three things. It handles the key locally (select-all toggle, settings dialog, clear
 * confirmation), or raises CallHandler with "EH_CACHETREEVIEW_UPDATE" so a subscriber can rebuild
 * the tree, or maps the key to a CacheTreeBase.EnumActions value for cacheTreeBase.ActionHandler.
 * The tree model arrives through Configure and is only drawn when ReDrawTree passes it on.
 */
namespace Allabex.Core.MonoViews.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Allabex.Core.MonoViews.Forms;
    using Allabex.Core.MonoViews.UI.Abstract;
    using Allabex.Core.MonoViews.Utils;
    using Allabex.Core.ResourceProvider;
    using Allabex.Core.Utils;
    using Allabex.Core.Views;
    using Allabex.Core.Views.Events;
    using Allabex.Core.Views.Events.EventHandlers;
    using Allabex.Core.Views.UI;
    using Allabex.Webservice.Lib;
    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoControls.ToolBar;
    using System.Drawing;

    public class CacheTreeView : NestedFormView, ICacheTreeView
    {
        /// <summary>
        /// Uppercased key of the most recently clicked tool, overwritten at the start of every
        /// click.
        /// </summary>
        private string m_toolKey;
        private Allabex.Core.MonoControls.MonoPanel FormCacheManager_Fill_Panel;
        private IContainer components = null;
        private ToolbarsManager utmCacheManager;
        private ToolbarsDockArea _FormCacheManager_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _FormCacheManager_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _FormCacheManager_Toolbars_Dock_Area_Top;
        private ToolbarsDockArea _FormCacheManager_Toolbars_Dock_Area_Bottom;
        private MonoPanel ultraPanel1;
        private CacheTreeBase cacheTreeBase;
        /// <summary>
        /// Set by Configure and handed to cacheTreeBase by ReDrawTree; null until Configure has
        /// been called.
        /// </summary>
        private Allabex.Core.Nodes.ITreeStruct<Allabex.Core.DomainObjects.Nodes.LeafBase> m_treeModel;

        public CacheTreeView()
        {
            // Must run first: the lines below look up "UltraToolbar1" and tools by the keys
            // created there, and a missing key would fail the lookup.
            this.InitializeComponent();
            this.Icon = ResourceProvider.LoadIconFromImage("cache");

            // The tree starts empty; nodes appear only after ReDrawTree draws the configured
            // model.
            this.cacheTreeBase.Tree.Nodes.Clear();

            this.utmCacheManager.Toolbars["UltraToolbar1"].Tools["btnDeleteLocal"].Image = ResourceProvider.LoadImage("delete");
            this.utmCacheManager.Toolbars["UltraToolbar1"].Tools["btnUpdate"].Image = ResourceProvider.LoadImage("update");
            this.utmCacheManager.Toolbars["UltraToolbar1"].Tools["btnSelectAll"].Image = ResourceProvider.LoadImage("galka");
            this.utmCacheManager.Toolbars["UltraToolbar1"].Tools["btnSettings"].Image = ResourceProvider.LoadImage("settings");

            this.utmCacheManager.Toolbars["UltraToolbar1"].Tools["btnUnload"].Image = ResourceProvider.LoadImage("export");
            this.utmCacheManager.Toolbars["UltraToolbar1"].Tools["btnImport"].Image = ResourceProvider.LoadImage("import");
            this.utmCacheManager.Toolbars["UltraToolbar1"].Tools["btnUpdateTree"].Image = ResourceProvider.LoadImage("refresh");
            this.utmCacheManager.Toolbars["UltraToolbar1"].Tools["btnClear"].Image = ResourceProvider.LoadImage("clean");
            this.utmCacheManager.ToolClick += new ToolClickEventHandler(this.utmCacheManager_ToolClick);

            ToolbarUtils.Configure(this.utmCacheManager);

            BackColor = Color.White;
            cacheTreeBase.BackColor = Color.White;
        }

        public override string Text  { get { return "Кэш"; } }
        /// <summary>
        /// Raised with "EH_CACHETREEVIEW_UPDATE" after a tree refresh request, a settings change or
        /// a confirmed clear; each raise is skipped when nobody subscribes.
        /// </summary>
        public event ViewEH CallHandler;

        /// <summary>
        /// Passes the view state straight to Draw without inspecting it.
        /// </summary>
        public override void RefreshView(Allabex.Core.Views.ViewStates.IViewState viewState)
        {
            this.Draw(viewState);
        }

        /// <summary>
        /// Only stores the model; nothing is redrawn here.
        /// </summary>
        public void Configure(Allabex.Core.Nodes.ITreeStruct<Allabex.Core.DomainObjects.Nodes.LeafBase> tree)
        {
            this.m_treeModel = tree;
        }

        public string GetImageName(int objectState)
        {
            return this.cacheTreeBase.GetImageName(objectState);
        }

        public void AddLeaf(Allabex.Core.DomainObjects.Nodes.LeafBase leaf)
        {

        }

        public void RemoveLeaf(int id)
        {

        }
  
        private void utmCacheManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Uppercasing lets the case labels match whatever casing the keys were created with,
            // e.g. "btnUpdateTree" becomes "BTNUPDATETREE".
            this.m_toolKey = e.Tool.Key.ToUpper();
            // Stays None for any key without a case, so such a key still reaches ActionHandler
            // with None. For example, "BTNIMPORT" (the popup parent) arrives there with None.
            CacheTreeBase.EnumActions none = CacheTreeBase.EnumActions.None;
            switch (this.m_toolKey)
            {
                case "MUPDATETREE":      // Обновить дерево
                case "BTNUPDATETREE":    // Обновить дерево
                    if (this.CallHandler != null)
                    {
                        // The view does not rebuild the tree itself; the subscriber is expected to
                        // react to this event name.
                        this.CallHandler(this, new ViewEventArgs2("EH_CACHETREEVIEW_UPDATE", new object[0]));
                    }
                    return;

                case "MSELECTALL":
                case "BTNSELECTALL":
                    {
                        // The toggle reads only the first root node's state: if it is Checked
                        // everything is cleared, otherwise everything is checked. Nothing happens when
                        // the tree has no root nodes.
                        if (this.cacheTreeBase.Tree.Nodes.Count == 0)
                        {
                            return;
                        }
                        CheckState b = this.cacheTreeBase.Tree.Nodes[0].CheckedState;
                        if (b == CheckState.Checked)
                        {
                            TreeUtils.SetCheckStateAll(this.cacheTreeBase.Tree, CheckState.Unchecked);
                            return;
                        }
                        TreeUtils.SetCheckStateAll(this.cacheTreeBase.Tree, CheckState.Checked);
                        return;
                    }
                case "BTNSETTINGS":
                    {
                        // The using block disposes the dialog once it is closed, whatever the
                        // result.
                        using (FormCacheSettings cacheSettings = new FormCacheSettings())
                        {
                            MonoDialogResult result = cacheSettings.ShowDialog();
                            // Changes are applied on OK, and also when the dialog reports
                            // IsChanged even though it was not closed with OK.
                            if ((result == MonoDialogResult.OK) || cacheSettings.IsChanged)
                            {
                                // UpdateToolbar reads CacheHelper.CachingEnabled, so tool states
                                // follow whatever the dialog just saved.
                                StyleManager.ChangeToolbarsState();
                                this.UpdateToolbar();

                                if (this.CallHandler != null)
                                {
                                    this.CallHandler(this, new ViewEventArgs2("EH_CACHETREEVIEW_UPDATE", new object[0]));
                                }
                            }
                        }
                        return;
                    }
                case "MUPDATE":
                case "BTNUPDATE":         // Обновить
                    // Cases that break fall through to ActionHandler after the switch; cases that
                    // return never reach it.
                    none = CacheTreeBase.EnumActions.Update;
                    break;
                case "MDELETELOCAL":
                case "BTNDELETELOCAL":     // Удалить из кэша
                    none = CacheTreeBase.EnumActions.LocalDelete;
                    break;
                case "BTNCLEAR":           // Очистить кэш
                {
                    // When CacheHelper.IsLocativeCache is false, the question is extended with a
                    // phrase naming all users. Button2 (No) is the default button.
                    ChooseBoxDialogResult resultClear = ChooseBox.Show(
                                            string.Format("Вы действительно хотите очистить кэш{0}?", CacheHelper.IsLocativeCache ? string.Empty : " всех пользователей"),
                                            "Внимание", ChooseBoxButtons.Yes | ChooseBoxButtons.No, ChooseIcons.Warning, ChooseBoxDefaultButton.Button2);

                    if (resultClear == ChooseBoxDialogResult.Yes)
                    {
                        // The tree is refreshed only after a confirmed clear; answering No leaves
                        // everything untouched.
                        CacheHelper<object>.ClearCache(true);

                        if (this.CallHandler != null)
                        {
                            this.CallHandler(this, new ViewEventArgs2("EH_CACHETREEVIEW_UPDATE", new object[0]));
                        }
                    }
                    return;
                }
                case "BTNUNLOAD":
                    none = CacheTreeBase.EnumActions.Unload;
                    break;
                case "BTNIMPORTFILE":
                    none = CacheTreeBase.EnumActions.Load;
                    break;
                case "BTNIMPORTFOLDER":
                    none = CacheTreeBase.EnumActions.LoadFolder;
                    break;
            }
            // Reached by the Update, LocalDelete, Unload, Load and LoadFolder cases and by any
            // unmatched key.
            this.cacheTreeBase.ActionHandler(none);
        }

        private void UpdateToolbar()
        {
            foreach (ToolBase tool in this.utmCacheManager.Tools)
            {
                // The settings tool stays enabled while caching is off, so the settings dialog can
                // still be opened; every other tool follows CachingEnabled.
                tool.SharedProps.Enabled = (tool.Key.Equals("btnSettings", StringComparison.OrdinalIgnoreCase) || CacheHelper.CachingEnabled);
            }
        }

        public void DisableToolbar()
        {
        }

        private void ReDrawTree()
        {
            // Configure must come before ReDrawTree so the redraw uses the current model rather
            // than a stale or null one.
            this.cacheTreeBase.Configure(this.m_treeModel);
            this.cacheTreeBase.ReDrawTree();
        }

        protected override void Dispose(bool disposing)
        {
            // components is only disposed on the explicit dispose path, before the base class
            // releases its own resources.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Nests cacheTreeBase inside ultraPanel1 inside the fill panel and creates the tool
        /// objects. It adds only "UltraToolbar1", with eight tools, to utmCacheManager. The import
        /// choices "btnImportFile" and "btnImportFolder" sit under the btnImport popup. The four
        /// dock areas are bound to the same manager. These keys must match the constructor lookups
        /// and the click-handler cases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.FormCacheManager_Fill_Panel = new Allabex.Core.MonoControls.MonoPanel();
            this.ultraPanel1 = new Allabex.Core.MonoControls.MonoPanel();
            this.cacheTreeBase = new CacheTreeBase();
            this.utmCacheManager = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager();
            this._FormCacheManager_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._FormCacheManager_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._FormCacheManager_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._FormCacheManager_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();

            this.FormCacheManager_Fill_Panel.Controls.Add(this.ultraPanel1);
            this.FormCacheManager_Fill_Panel.Cursor = Allabex.Core.MonoControls.MonoCursors.Default;
            this.FormCacheManager_Fill_Panel.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.FormCacheManager_Fill_Panel.Name = "FormCacheManager_Fill_Panel";
            this.FormCacheManager_Fill_Panel.TabIndex = 5;
            this.ultraPanel1.Controls.Add(this.cacheTreeBase);
            this.ultraPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ultraPanel1.Location = new System.Drawing.Point(0, 0);
            this.ultraPanel1.Name = "ultraPanel1";
            this.ultraPanel1.Size = new System.Drawing.Size(328, 406);
            this.ultraPanel1.TabIndex = 0;
            this.ultraPanel1.Visible = true;

            this.cacheTreeBase.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.cacheTreeBase.Location = new System.Drawing.Point(0, 0);
            this.cacheTreeBase.Name = "cacheTreeBase";
            this.cacheTreeBase.Size = new System.Drawing.Size(328, 406);
            this.cacheTreeBase.TabIndex = 0;
            this.cacheTreeBase.Visible = true;

            Allabex.Core.MonoControls.ToolBar.Toolbar toolbar = new Allabex.Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnDeleteLocal = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnDeleteLocal");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnUpdate = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUpdate");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnSelectAll = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSelectAll");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool btnImport = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("btnImport");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnUnload = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUnload");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnSettings = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSettings");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnClear = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnClear");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnUpdateTree = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUpdateTree");

            Allabex.Core.MonoControls.ToolBar.ButtonTool MarkDeleteOnServer = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnMarkDeleteOnServer");
            Allabex.Core.MonoControls.ToolBar.ButtonTool UnMark = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUnmark");
            Allabex.Core.MonoControls.ToolBar.ButtonTool Save = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSave");
            Allabex.Core.MonoControls.ToolBar.ButtonTool MarkOnUpdate = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnMarkOnUpdate");
            Allabex.Core.MonoControls.ToolBar.ButtonTool AcceptDelete = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnAcceptDelete");
            Allabex.Core.MonoControls.ToolBar.ButtonTool ButtonTool1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("ButtonTool1");
            Allabex.Core.MonoControls.ToolBar.ButtonTool UpdateTree = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUpdateTree");
            Allabex.Core.MonoControls.ToolBar.ButtonTool ClearLog = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnClearLog");
            Allabex.Core.MonoControls.ToolBar.ButtonTool DeselectAll = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnDeselectAll");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool menuCache = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("menuCache");
            Allabex.Core.MonoControls.ToolBar.ButtonTool mUpdate = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mUpdate");
            Allabex.Core.MonoControls.ToolBar.ButtonTool mSave = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mSave");
            Allabex.Core.MonoControls.ToolBar.ButtonTool mMarkOnUpdate = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mMarkOnUpdate");
            Allabex.Core.MonoControls.ToolBar.ButtonTool mMarkDeleteOnServer = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mMarkDeleteOnServer");
            Allabex.Core.MonoControls.ToolBar.ButtonTool mUnmark = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mUnmark");
            Allabex.Core.MonoControls.ToolBar.ButtonTool mAcceptDelete = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mAcceptDelete");
            Allabex.Core.MonoControls.ToolBar.ButtonTool mDeleteLocal = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mDeleteLocal");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool menuService = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("menuService");
            Allabex.Core.MonoControls.ToolBar.ButtonTool mUpdateTree = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mUpdateTree");
            Allabex.Core.MonoControls.ToolBar.ButtonTool mClearLog = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mClearLog");
            Allabex.Core.MonoControls.ToolBar.ButtonTool mSelectAll = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mSelectAll");
            Allabex.Core.MonoControls.ToolBar.ButtonTool mcachesettings = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mcachesettings");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnLoad = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnLoad");
            Allabex.Core.MonoControls.ToolBar.ButtonTool serviceUnload = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUnload");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool PopupMenuTool1 = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("PopupMenuTool1");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupUpdate = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mUpdate");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupSave = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mSave");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupMarkOnUpdate = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mMarkOnUpdate");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupMarkDeleteOnServer = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mMarkDeleteOnServer");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupUnmark = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mUnmark");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupDeleteLocal = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mDeleteLocal");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupUpdateTree = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mUpdateTree");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupClearLog = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mClearLog");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupSelectAll = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mSelectAll");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupAcceptDelete = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mAcceptDelete");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupCacheSettings = new Allabex.Core.MonoControls.ToolBar.ButtonTool("mcachesettings");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupUnload = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUnload");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupSettings = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSettings");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupLoad = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnLoad");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnImportFile = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnImportFile");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnImportFolder = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnImportFolder");
            Allabex.Core.MonoControls.ToolBar.ButtonTool popupClear = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnClear");

            toolbar.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] { btnDeleteLocal, btnUpdate, btnSelectAll, btnImport, btnUnload, btnSettings, btnClear, btnUpdateTree });
            this.utmCacheManager.Toolbars.Add(toolbar);

            MarkDeleteOnServer.SharedProps.Caption = "Пометить на удаление";
            btnDeleteLocal.SharedProps.Caption = "Удалить из кэша";
            UnMark.SharedProps.Caption = "Отменить помеченные";
            Save.SharedProps.Caption = "Сохранить измененные объекты в БД";
            MarkOnUpdate.SharedProps.Caption = "Пометить на обновление";
            AcceptDelete.SharedProps.Caption = "Подтвердить удаление в БД";
            ButtonTool1.SharedProps.Caption = "btnUpdateTree";
            UpdateTree.SharedProps.Caption = "Обновить форму";
            ClearLog.SharedProps.Caption = "Очистить лог";
            btnSelectAll.SharedProps.Caption = "Отметить/Снять выделение";
            DeselectAll.SharedProps.Caption = "Снять выделение";
            menuCache.SharedProps.Caption = "Операции с кэшем";

            mMarkOnUpdate.InstanceProps.IsFirstInGroup = true;
            mDeleteLocal.InstanceProps.IsFirstInGroup = true;

            menuCache.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] { mUpdate, mSave, mMarkOnUpdate, mMarkDeleteOnServer, mUnmark, mAcceptDelete, mDeleteLocal });

            menuService.SharedProps.Caption = "Сервис";
            mcachesettings.InstanceProps.IsFirstInGroup = true;
            btnLoad.InstanceProps.IsFirstInGroup = true;

            menuService.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] { mUpdateTree, mClearLog, mSelectAll, mcachesettings, btnLoad, serviceUnload });

            PopupMenuTool1.SharedProps.Caption = "PopupMenuTool1";
            popupUpdate.SharedProps.Caption = "Обновить в кэше";
            popupSave.SharedProps.Caption = "Сохранить изменения в БД";
            popupMarkOnUpdate.SharedProps.Caption = "Пометить объекты на обновление";
            popupMarkDeleteOnServer.SharedProps.Caption = "Пометить объекты на удаление в БД";
            popupUnmark.SharedProps.Caption = "Отменить помеченные";
            popupDeleteLocal.SharedProps.Caption = "Удалить из кэша";
            popupUpdateTree.SharedProps.Caption = "Обновить дерево";
            popupClearLog.SharedProps.Caption = "Очистить лог";
            popupSelectAll.SharedProps.Caption = "Пометить/Снять выделение";
            popupAcceptDelete.SharedProps.Caption = "Подтвердить удаление на сервере";
            popupCacheSettings.SharedProps.Caption = "Настройка кэша";
            popupUnload.SharedProps.Caption = "Выгрузить объекты из кэша";
            popupSettings.SharedProps.Caption = "Настройка";
            popupLoad.SharedProps.Caption = "Загрузить из файла";
            btnUpdate.SharedProps.Caption = "Обновить выделенные объекты";
            btnImport.SharedProps.Caption = "Импортировать в кэш";

            btnImport.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] { btnImportFile, btnImportFolder });
            
            btnImportFile.SharedProps.Caption = "Загрузить из файлов...";
            btnImportFolder.SharedProps.Caption = "Загрузить из папки...";

            popupClear.SharedProps.Caption = "Очистить кэш";
            
            // 
            // _FormCacheManager_Toolbars_Dock_Area_Top
            // 
            this._FormCacheManager_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._FormCacheManager_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormCacheManager_Toolbars_Dock_Area_Top.Name = "_FormCacheManager_Toolbars_Dock_Area_Top";
            this._FormCacheManager_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmCacheManager;
            // 
            // _FormCacheManager_Toolbars_Dock_Area_Right
            // 
            this._FormCacheManager_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._FormCacheManager_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormCacheManager_Toolbars_Dock_Area_Right.Name = "_FormCacheManager_Toolbars_Dock_Area_Right";
            this._FormCacheManager_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmCacheManager;
            // 
            // _FormCacheManager_Toolbars_Dock_Area_Left
            // 
            this._FormCacheManager_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._FormCacheManager_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormCacheManager_Toolbars_Dock_Area_Left.Name = "_FormCacheManager_Toolbars_Dock_Area_Left";
            this._FormCacheManager_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmCacheManager;
            // 
            // _FormCacheManager_Toolbars_Dock_Area_Bottom
            // 
            this._FormCacheManager_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._FormCacheManager_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormCacheManager_Toolbars_Dock_Area_Bottom.Name = "_FormCacheManager_Toolbars_Dock_Area_Bottom";
            this._FormCacheManager_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmCacheManager;
            // 
            // CacheTreeView
            // 
            this.Size = new System.Drawing.Size(328, 433);
            this.Controls.Add(this.FormCacheManager_Fill_Panel);
            this.Controls.Add(this._FormCacheManager_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormCacheManager_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormCacheManager_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._FormCacheManager_Toolbars_Dock_Area_Top);
            this.Name = "CacheTreeView";

            this.FormCacheManager_Fill_Panel.ResumeLayout(false);
            this.ultraPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utmCacheManager)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
