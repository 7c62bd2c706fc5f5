/*
 * A Windows Forms dialog that loads a database's access-group tree in the background and lets the
 * user edit it. On load, refresh, group creation or import, StartLoading disables the child
 * controls and runs IxterenGroupsModel.LoadGroups off the UI thread. The completion callback
 * re-enables the controls and builds a fresh IxterenGroupsView over the same model, which draws
 * the UltraTree. After that, the toolbar and buttons act on checked or selected nodes through the
 * model (attach, clean, add, save, XML export/import) and the view (add, delete). Text search
 * keeps its value, direction and case flag in fields, so F3 can repeat the last search without
 * reopening the search dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Threading;
using Allabex.SqlAdministrator.DomainControllers.Models;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews.Forms.Dict;
using Infragistics.Win.UltraWinTree;
using Allabex.SqlAdministrator.WinViews.Properties;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Форма администрирования дерева групп доступа к БД БКС
    /// </summary>
    public class FormGroupAdmin : Form
    {
        /// <summary>
        /// Container for designer components such as toolbarsManager; Dispose releases it when
        /// disposing.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinTree.UltraTree groupsTree;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
        private System.Windows.Forms.Panel FormGroupAdmin_Fill_Panel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormGroupAdmin_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormGroupAdmin_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormGroupAdmin_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormGroupAdmin_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraButton btnClean;
        private Infragistics.Win.Misc.UltraButton btnAttach;
        private Infragistics.Win.Misc.UltraButton createGroupsButton;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraButton btnExit;
        private Infragistics.Win.Misc.UltraButton refreshButton;
        private Infragistics.Win.Misc.UltraButton btnSave;
        private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
        private Infragistics.Win.Misc.UltraLabel lblGroupNote;
        private Infragistics.Win.Misc.UltraLabel lblGroupName;

        /// <summary>
        /// Модель групп доступа
        /// </summary>
        private readonly IxterenGroupsModel m_groupsModel;

        /// <summary>
        /// Представление групп доступа
        /// </summary>
        private IxterenGroupsView m_groupsView;

        /// <summary>
        /// Обработчик фоновых операций
        /// </summary>
        private BackgroundHandler m_initBgHandler;

        /// <summary>
        /// Контроллы, которые надо запрещать во время обновления данных
        /// </summary>
        private string[] m_skipControls;

        /// <summary>
        /// Последняя операция поиска
        /// </summary>
        private string m_lastSearchValue = "";

        /// <summary>
        /// Флаг для F3
        /// </summary>
        private bool m_showSearchForm = true;

        /// <summary>
        /// Search direction from the last search dialog; SearchValue uses it to choose the start
        /// end and the traversal direction.
        /// </summary>
        private bool m_searchUp;

        /// <summary>
        /// Case-sensitivity flag from the last search dialog, read by IsSearchedValue.
        /// </summary>
        private bool m_caseSensitive;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="databaseName">Имя БД</param>
        public FormGroupAdmin( string databaseName )
        {
            // Controls are created before the model; the model gets only the database name here,
            // and no groups are loaded until the Load event calls StartLoading.
            InitializeComponent();
            m_groupsModel = new IxterenGroupsModel( databaseName );
        }

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components is null only if InitializeComponent never ran, so the check avoids a
            // NullReferenceException in that case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout and event wiring: tree AfterSelect, the button Clicks, toolbar
        /// ToolClick, form Load and KeyUp. KeyPreview is set to true, so F3 reaches
        /// FormGroupAdmin_KeyUp even when a child control has focus. Tool keys set here must match
        /// the lower-cased cases in toolbarsManager_ToolClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FormGroupAdmin ) );
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar( "mainToolbar" );
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool( "addItemTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "deleteTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "selectAllTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "unselectAll" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "exportTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "importTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "searchTool" );
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool( "addItemTool" );
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "addCorrTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "addOkatoTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "addmainRasporTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "addRasopTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "addRecieverTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "addPodvedTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "deleteTool" );
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "unselectAll" );
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "exportTool" );
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "importTool" );
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "searchTool" );
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "addCorrTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "addOkatoTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "addmainRasporTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "addRasopTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "addRecieverTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool23 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "addPodvedTool" );
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new Infragistics.Win.UltraWinToolbars.ButtonTool( "selectAllTool" );
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.groupsTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.FormGroupAdmin_Fill_Panel = new System.Windows.Forms.Panel();
            this.btnExit = new Infragistics.Win.Misc.UltraButton();
            this.refreshButton = new Infragistics.Win.Misc.UltraButton();
            this.btnSave = new Infragistics.Win.Misc.UltraButton();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.btnClean = new Infragistics.Win.Misc.UltraButton();
            this.btnAttach = new Infragistics.Win.Misc.UltraButton();
            this.createGroupsButton = new Infragistics.Win.Misc.UltraButton();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblGroupNote = new Infragistics.Win.Misc.UltraLabel();
            this.lblGroupName = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            this._FormGroupAdmin_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager( this.components );
            this._FormGroupAdmin_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormGroupAdmin_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormGroupAdmin_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.groupsTree)).BeginInit();
            this.FormGroupAdmin_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // groupsTree
            // 
            this.groupsTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupsTree.Location = new System.Drawing.Point( 12, 6 );
            this.groupsTree.Name = "groupsTree";
            this.groupsTree.Size = new System.Drawing.Size( 425, 458 );
            this.groupsTree.TabIndex = 0;
            this.groupsTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler( this.groupsTree_AfterSelect );
            // 
            // FormGroupAdmin_Fill_Panel
            // 
            this.FormGroupAdmin_Fill_Panel.Controls.Add( this.refreshButton );
            this.FormGroupAdmin_Fill_Panel.Controls.Add( this.btnSave );
            this.FormGroupAdmin_Fill_Panel.Controls.Add( this.ultraGroupBox2 );
            this.FormGroupAdmin_Fill_Panel.Controls.Add( this.btnClean );
            this.FormGroupAdmin_Fill_Panel.Controls.Add( this.btnAttach );
            this.FormGroupAdmin_Fill_Panel.Controls.Add( this.createGroupsButton );
            this.FormGroupAdmin_Fill_Panel.Controls.Add( this.ultraGroupBox1 );
            this.FormGroupAdmin_Fill_Panel.Controls.Add( this.groupsTree );
            this.FormGroupAdmin_Fill_Panel.Controls.Add( this.ksPanel1 );
            this.FormGroupAdmin_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormGroupAdmin_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FormGroupAdmin_Fill_Panel.Location = new System.Drawing.Point( 0, 27 );
            this.FormGroupAdmin_Fill_Panel.Name = "FormGroupAdmin_Fill_Panel";
            this.FormGroupAdmin_Fill_Panel.Size = new System.Drawing.Size( 831, 472 );
            this.FormGroupAdmin_Fill_Panel.TabIndex = 0;
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.Location = new System.Drawing.Point( 744, 437 );
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size( 75, 23 );
            this.btnExit.TabIndex = 8;
            this.btnExit.Text = "Выход";
            this.btnExit.Click += new System.EventHandler( this.btnExit_Click );
            // 
            // refreshButton
            // 
            this.refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.refreshButton.Location = new System.Drawing.Point( 449, 408 );
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size( 117, 23 );
            this.refreshButton.TabIndex = 7;
            this.refreshButton.Text = "Обновить";
            this.refreshButton.Click += new System.EventHandler( this.refreshButton_Click );
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point( 449, 437 );
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size( 117, 23 );
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "Сохранить";
            this.btnSave.Click += new System.EventHandler( this.btnSave_Click );
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox2.Controls.Add( this.ultraLabel3 );
            this.ultraGroupBox2.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)) );
            this.ultraGroupBox2.Location = new System.Drawing.Point( 443, 134 );
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size( 376, 268 );
            this.ultraGroupBox2.TabIndex = 5;
            this.ultraGroupBox2.Text = "Подсказка";
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel3.Appearance = appearance1;
            this.ultraLabel3.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)) );
            this.ultraLabel3.Location = new System.Drawing.Point( 6, 19 );
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size( 364, 232 );
            this.ultraLabel3.TabIndex = 0;
            this.ultraLabel3.Text = resources.GetString( "ultraLabel3.Text" );
            // 
            // btnClean
            // 
            this.btnClean.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClean.Location = new System.Drawing.Point( 744, 105 );
            this.btnClean.Name = "btnClean";
            this.btnClean.Size = new System.Drawing.Size( 75, 23 );
            this.btnClean.TabIndex = 4;
            this.btnClean.Text = "Очистить";
            this.btnClean.Click += new System.EventHandler( this.btnClean_Click );
            // 
            // btnAttach
            // 
            this.btnAttach.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAttach.Location = new System.Drawing.Point( 663, 105 );
            this.btnAttach.Name = "btnAttach";
            this.btnAttach.Size = new System.Drawing.Size( 75, 23 );
            this.btnAttach.TabIndex = 3;
            this.btnAttach.Text = "Привязать";
            this.btnAttach.Click += new System.EventHandler( this.btnAttach_Click );
            // 
            // createGroupsButton
            // 
            this.createGroupsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.createGroupsButton.Location = new System.Drawing.Point( 449, 105 );
            this.createGroupsButton.Name = "createGroupsButton";
            this.createGroupsButton.Size = new System.Drawing.Size( 117, 23 );
            this.createGroupsButton.TabIndex = 2;
            this.createGroupsButton.Text = "Создание групп...";
            this.createGroupsButton.Click += new System.EventHandler( this.createGroupsButton_Click );
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox1.Controls.Add( this.lblGroupNote );
            this.ultraGroupBox1.Controls.Add( this.lblGroupName );
            this.ultraGroupBox1.Controls.Add( this.ultraLabel2 );
            this.ultraGroupBox1.Controls.Add( this.ultraLabel1 );
            this.ultraGroupBox1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)) );
            this.ultraGroupBox1.Location = new System.Drawing.Point( 443, 6 );
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size( 376, 93 );
            this.ultraGroupBox1.TabIndex = 1;
            this.ultraGroupBox1.Text = "Привязка";
            // 
            // lblGroupNote
            // 
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this.lblGroupNote.Appearance = appearance2;
            this.lblGroupNote.AutoSize = true;
            this.lblGroupNote.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)) );
            this.lblGroupNote.Location = new System.Drawing.Point( 6, 68 );
            this.lblGroupNote.Name = "lblGroupNote";
            this.lblGroupNote.Size = new System.Drawing.Size( 0, 0 );
            this.lblGroupNote.TabIndex = 3;
            // 
            // lblGroupName
            // 
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.lblGroupName.Appearance = appearance3;
            this.lblGroupName.AutoSize = true;
            this.lblGroupName.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)) );
            this.lblGroupName.Location = new System.Drawing.Point( 6, 35 );
            this.lblGroupName.Name = "lblGroupName";
            this.lblGroupName.Size = new System.Drawing.Size( 0, 0 );
            this.lblGroupName.TabIndex = 2;
            // 
            // ultraLabel2
            // 
            appearance4.BackColor = System.Drawing.Color.Transparent;
            appearance4.FontData.BoldAsString = "True";
            this.ultraLabel2.Appearance = appearance4;
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new System.Drawing.Point( 6, 52 );
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size( 121, 14 );
            this.ultraLabel2.TabIndex = 1;
            this.ultraLabel2.Text = "Комментарий группы";
            // 
            // ultraLabel1
            // 
            appearance5.BackColor = System.Drawing.Color.Transparent;
            appearance5.FontData.BoldAsString = "True";
            this.ultraLabel1.Appearance = appearance5;
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point( 6, 19 );
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size( 99, 14 );
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Название группы";
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add( this.btnExit );
            this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point( 0, 0 );
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size( 831, 472 );
            this.ksPanel1.TabIndex = 9;
            // 
            // _FormGroupAdmin_Toolbars_Dock_Area_Left
            // 
            this._FormGroupAdmin_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormGroupAdmin_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FormGroupAdmin_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormGroupAdmin_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormGroupAdmin_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point( 0, 27 );
            this._FormGroupAdmin_Toolbars_Dock_Area_Left.Name = "_FormGroupAdmin_Toolbars_Dock_Area_Left";
            this._FormGroupAdmin_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size( 0, 472 );
            this._FormGroupAdmin_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.DockWithinContainerBaseType = typeof( System.Windows.Forms.Form );
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            buttonTool2.InstanceProps.IsFirstInGroup = true;
            buttonTool4.InstanceProps.IsFirstInGroup = true;
            buttonTool6.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.NonInheritedTools.AddRange( new Infragistics.Win.UltraWinToolbars.ToolBase[] {
                popupMenuTool1,
                buttonTool1,
                buttonTool2,
                buttonTool3,
                buttonTool4,
                buttonTool5,
                buttonTool6} );
            ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Text = "mainToolbar";
            this.toolbarsManager.Toolbars.AddRange( new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
                ultraToolbar1} );
            appearance6.Image = Resources.new_tree;
            popupMenuTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance6;
            popupMenuTool2.SharedPropsInternal.Caption = "Добавить";
            popupMenuTool2.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool9.InstanceProps.IsFirstInGroup = true;
            buttonTool12.InstanceProps.IsFirstInGroup = true;
            popupMenuTool2.Tools.AddRange( new Infragistics.Win.UltraWinToolbars.ToolBase[] {
                buttonTool7,
                buttonTool8,
                buttonTool9,
                buttonTool10,
                buttonTool11,
                buttonTool12} );
            appearance7.Image = Resources.delete_tree;
            buttonTool13.SharedPropsInternal.AppearancesSmall.Appearance = appearance7;
            buttonTool13.SharedPropsInternal.Caption = "Удалить";
            buttonTool13.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            appearance8.Image = Resources.unmark;
            buttonTool14.SharedPropsInternal.AppearancesSmall.Appearance = appearance8;
            buttonTool14.SharedPropsInternal.Caption = "Снять выделение";
            buttonTool14.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            appearance9.Image = Resources.export;
            buttonTool15.SharedPropsInternal.AppearancesSmall.Appearance = appearance9;
            buttonTool15.SharedPropsInternal.Caption = "Экспорт";
            appearance10.Image = Resources.import;
            buttonTool16.SharedPropsInternal.AppearancesSmall.Appearance = appearance10;
            buttonTool16.SharedPropsInternal.Caption = "Импорт";
            appearance11.Image = Resources.search;
            buttonTool17.SharedPropsInternal.AppearancesSmall.Appearance = appearance11;
            buttonTool17.SharedPropsInternal.Caption = "Поиск";
            buttonTool17.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
            buttonTool18.SharedPropsInternal.Caption = "Добавить корреспондента...";
            buttonTool19.SharedPropsInternal.Caption = "Добавить ОКАТО...";
            buttonTool20.SharedPropsInternal.Caption = "Добавить главных распорядителей...";
            buttonTool21.SharedPropsInternal.Caption = "Добавить распорядителей...";
            buttonTool22.SharedPropsInternal.Caption = "Добавить получателей...";
            buttonTool23.SharedPropsInternal.Caption = "Добавить подведомственных...";
            appearance12.Image = Resources.galka;
            buttonTool24.SharedPropsInternal.AppearancesSmall.Appearance = appearance12;
            buttonTool24.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.toolbarsManager.Tools.AddRange( new Infragistics.Win.UltraWinToolbars.ToolBase[] {
                popupMenuTool2,
                buttonTool13,
                buttonTool14,
                buttonTool15,
                buttonTool16,
                buttonTool17,
                buttonTool18,
                buttonTool19,
                buttonTool20,
                buttonTool21,
                buttonTool22,
                buttonTool23,
                buttonTool24} );
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler( this.toolbarsManager_ToolClick );
            // 
            // _FormGroupAdmin_Toolbars_Dock_Area_Right
            // 
            this._FormGroupAdmin_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormGroupAdmin_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormGroupAdmin_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormGroupAdmin_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormGroupAdmin_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point( 831, 27 );
            this._FormGroupAdmin_Toolbars_Dock_Area_Right.Name = "_FormGroupAdmin_Toolbars_Dock_Area_Right";
            this._FormGroupAdmin_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size( 0, 472 );
            this._FormGroupAdmin_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormGroupAdmin_Toolbars_Dock_Area_Top
            // 
            this._FormGroupAdmin_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormGroupAdmin_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FormGroupAdmin_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormGroupAdmin_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormGroupAdmin_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point( 0, 0 );
            this._FormGroupAdmin_Toolbars_Dock_Area_Top.Name = "_FormGroupAdmin_Toolbars_Dock_Area_Top";
            this._FormGroupAdmin_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size( 831, 27 );
            this._FormGroupAdmin_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormGroupAdmin_Toolbars_Dock_Area_Bottom
            // 
            this._FormGroupAdmin_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormGroupAdmin_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FormGroupAdmin_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormGroupAdmin_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormGroupAdmin_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point( 0, 499 );
            this._FormGroupAdmin_Toolbars_Dock_Area_Bottom.Name = "_FormGroupAdmin_Toolbars_Dock_Area_Bottom";
            this._FormGroupAdmin_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size( 831, 0 );
            this._FormGroupAdmin_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // FormGroupAdmin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 831, 499 );
            this.Controls.Add( this.FormGroupAdmin_Fill_Panel );
            this.Controls.Add( this._FormGroupAdmin_Toolbars_Dock_Area_Left );
            this.Controls.Add( this._FormGroupAdmin_Toolbars_Dock_Area_Right );
            this.Controls.Add( this._FormGroupAdmin_Toolbars_Dock_Area_Top );
            this.Controls.Add( this._FormGroupAdmin_Toolbars_Dock_Area_Bottom );
            this.KeyPreview = true;
            this.Name = "FormGroupAdmin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Администрирование дерева доступа";
            this.Load += new System.EventHandler( this.FormGroupAdmin_Load );
            this.KeyUp += new System.Windows.Forms.KeyEventHandler( this.FormGroupAdmin_KeyUp );
            ((System.ComponentModel.ISupportInitialize)(this.groupsTree)).EndInit();
            this.FormGroupAdmin_Fill_Panel.ResumeLayout( false );
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout( false );
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout( false );
            this.ultraGroupBox1.PerformLayout();
            this.ksPanel1.ResumeLayout( false );
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout( false );
        }

        /// <summary>
        /// Обработчик <see cref="Form.Load"/>
        /// </summary>
        private void FormGroupAdmin_Load( object sender, EventArgs e )
        {
            // Получим информацию о группах доступа
            StartLoading( "Пожалуйста подождите, идет загрузка данных ..." );
        }

        /// <summary>
        /// Запрашивает информацию о группах доступа
        /// </summary>
        private void StartLoading( string message )
        {
            // Each call builds a new handler: GetingGroupsInfo is the background operation, and
            // GetingGroupsInfoCompleted or GetingGroupsInfoFailed run afterwards. The field keeps
            // only the most recent handler.
            m_initBgHandler = BackgroundHandler.GetBGHandler(
                new BackgroundHelper( GetingGroupsInfo, new object[0] ),
                GetingGroupsInfoCompleted,
                GetingGroupsInfoFailed );
            // The array returned when disabling is saved so both callbacks can pass it back when
            // re-enabling the controls.
            m_skipControls = Utils.SetChildsEnabled( this, false, null );
            // The message is handed to the handler together with the operation start.
            m_initBgHandler.ExecuteOperation( message );
        }

        /// <summary>
        /// Осуществляет получение данных о группах доступа
        /// </summary>
        private bool GetingGroupsInfo( IBackgroundHandler bghandler, out object result, params object[] arguments )
        {
            // Получим группы доступа
            m_groupsModel.LoadGroups();
            // No result is passed back, because the loaded data stays inside m_groupsModel and the
            // completion callback reads it from there.
            result = null;
            return true;
        }

        /// <summary>
        /// Завершено получение данных о группах доступа
        /// </summary>
        private void GetingGroupsInfoCompleted( object sender, CompleteState state )
        {
            // Controls are re-enabled first, then the old nodes are cleared so the redraw does not
            // duplicate them.
            Utils.SetChildsEnabled( this, true, m_skipControls );
            // Очищаем дерево
            groupsTree.Nodes.Clear();
            // Рисуем группы
            m_groupsView = new IxterenGroupsView( m_groupsModel );
            // The view is rebuilt on every successful load, so m_groupsView stays null until the
            // first load completes.
            m_groupsView.Draw( groupsTree );
        }

        /// <summary>
        /// Ошибка получения групп доступа
        /// </summary>
        private void GetingGroupsInfoFailed( object sender, Exception exception )
        {
            // On failure the controls are restored, the error is logged and shown, and the whole
            // dialog closes. This applies to a failed refresh as well as the first load.
            Utils.SetChildsEnabled( this, true, m_skipControls );
            Loggers.Main.Error( "Ошибка получения данных групп.", exception );
            ChooseBox.Show( "Ошибка получения данных групп. ", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error );
            Close();
        }

        /// <summary>
        /// Обработчик выбора ноды в дереве
        /// </summary>
        private void groupsTree_AfterSelect( object sender, SelectEventArgs e )
        {
            // Only the first newly selected node counts. An empty selection, or a Tag that is not
            // a Group, gives null, and the labels are then cleared.
            Group group = e.NewSelections.Count == 0 ? null : e.NewSelections[0].Tag as Group;
            ShowGroupInfo( group );
        }

        /// <summary>
        /// Выводит информацию о группе на форму
        /// </summary>
        private void ShowGroupInfo( Group group )
        {
            // A null group blanks both labels; btnClean_Click uses this to reset the panel.
            if (group == null)
            {
                lblGroupName.Text = "";
                lblGroupNote.Text = "";
                return;
            }
            // Cgroup goes to the name label and GroupName to the comment label.
            lblGroupName.Text = group.Cgroup;
            lblGroupNote.Text = group.GroupName;
        }

        /// <summary>
        /// Возвращает все нуды, для которых установлен CheckedState
        /// </summary>
        private static List<UltraTreeNode> GetCheckedNodes( UltraTreeNode node )
        {
            // Depth-first, pre-order collection that starts below the given node, so the node
            // itself is never tested. Example: root→A(checked)→A1(checked), root→B gives [A, A1].
            List<UltraTreeNode> result = new List<UltraTreeNode>();
            foreach (UltraTreeNode childNode in node.Nodes)
            {
                // выбрана
                if (childNode.CheckedState == CheckState.Checked)
                {
                    result.Add( childNode );
                }
                // есть ноды - поищем среди них
                if (node.Nodes != null && node.Nodes.Count > 0)
                {
                    // The recursion runs for every child; a child with no nodes simply returns an
                    // empty list.
                    result.AddRange( GetCheckedNodes( childNode ) );
                }
            }
            return result;
        }

        /// <summary>
        /// Возвращает выделенные группы доступа
        /// </summary>
        private List<Group> GetSelectedGroups()
        {
            // Null signals an empty tree; callers treat it as "nothing to do". An empty list is a
            // different case: the tree has nodes but none are checked or selected.
            if (groupsTree.Nodes.Count == 0)
            {
                return null;
            }
            // Only the subtree under the first root node is searched for checkboxes.
            List<UltraTreeNode> checkedNodes = GetCheckedNodes( groupsTree.Nodes[0] );
            List<Group> result = new List<Group>();
            foreach (UltraTreeNode checkNode in checkedNodes)
            {
                if (checkNode.Tag != null)
                {
                    // Every non-null Tag is expected to be a Group, because the direct cast throws
                    // on any other type.
                    result.Add((Group)checkNode.Tag);
                }
            }
            // Selected nodes are used only when nothing at all is checked. Checked nodes with null
            // Tags still block this fallback and leave the result empty.
            if (checkedNodes.Count == 0)
            {
                foreach (UltraTreeNode selectedNode in groupsTree.SelectedNodes)
                {
                    if (selectedNode.Tag != null)
                    {
                        result.Add((Group)selectedNode.Tag);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Обработчик нажатия кнопки создания новых групп доступа
        /// </summary>
        private void createGroupsButton_Click( object sender, EventArgs e )
        {
            // Only an empty tree stops here; an empty list still opens the creation dialog.
            List<Group> selectedGroups = GetSelectedGroups();
            if (selectedGroups == null)
            {
                return;
            }
            FormGroupAdminAdd form = new FormGroupAdminAdd( m_groupsModel.DatabaseName, selectedGroups );
            DialogResult addResult = form.ShowDialog();
            // A form shown with ShowDialog is hidden, not disposed, when it closes, so it is
            // disposed explicitly once its result has been read.
            form.Dispose();
            if (addResult != DialogResult.OK)
            {
                return;
            }
            // The tree is reloaded from the database only when the dialog returns OK.
            StartLoading( "Пожалуйста подождите, идет обновление данных ..." );
        }

        /// <summary>
        /// Обновить информацию о группах доступа
        /// </summary>
        private void refreshButton_Click( object sender, EventArgs e )
        {
            StartLoading( "Пожалуйста подождите, идет обновление данных ..." );
        }

        /// <summary>
        /// Обработчик нажатия кнопки Привязать
        /// </summary>
        private void btnAttach_Click( object sender, EventArgs e )
        {
            // Attach ignores checkboxes and works on the first selected node only.
            if (groupsTree.SelectedNodes == null || groupsTree.SelectedNodes.Count == 0)
            {
                return;
            }
            // Получим текущую группу
            Group selectedGroup = groupsTree.SelectedNodes[0].Tag as Group;
            if (selectedGroup == null)
            {
                return;
            }
            // Отобразим список доступных в БД групп доступа
            FormGroupAdminDict form = new FormGroupAdminDict( m_groupsModel.DatabaseName, true, null );
            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // The picked values are written into the group in the model. The tree is not redrawn;
            // only the info labels are refreshed from the updated group.
            m_groupsModel.Attach( selectedGroup, form.Uid, form.Cgroup, form.GroupName );
            ShowGroupInfo( selectedGroup );
        }

        /// <summary>
        /// Обработчик нажатия кнопки Очистить
        /// </summary>
        private void btnClean_Click( object sender, EventArgs e )
        {
            // Получим выделенные группы доступа
            List<Group> groups = GetSelectedGroups();
            // Cleaning covers the checked groups, or the selected ones if none are checked. The
            // labels are cleared afterwards, even when the list is empty.
            if (groups == null)
            {
                return;
            }
            // Очистим их все
            foreach (Group group in groups)
            {
                m_groupsModel.CleanGroup( group );
            }
            ShowGroupInfo( null );
        }

        /// <summary>
        /// Обработчик нажатия кнопки Выход
        /// </summary>
        private void btnExit_Click( object sender, EventArgs e )
        {
            Close();
        }

        /// <summary>
        /// Обработчик кнопки Сохранить
        /// </summary>
        private void btnSave_Click( object sender, EventArgs e )
        {
            // SaveGroups reports success as a bool, and only the message shown depends on it.
            if (m_groupsModel.SaveGroups())
            {
                ChooseBox.Show( "Структура групп сохранена", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information );
            }
            else
            {
                ChooseBox.Show( "Ошибка сохранения групп", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error );
            }
        }

        /// <summary>
        /// Обработчик кликов на кнопок тулбара
        /// </summary>
        private void toolbarsManager_ToolClick( object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e )
        {
            // Keys are compared lower-cased, and unknown keys fall through with no action.
            // Select/unselect start at the first root node and recurse through SetNodesChecked.
            switch (e.Tool.Key.ToLower())
            {
                case "addcorrtool": AddItems( DictItemsType.Corr ); break;
                case "addokatotool": AddItems( DictItemsType.OKATO ); break;
                case "addmainrasportool": AddItems( DictItemsType.MainGrbs ); break;
                case "addrasoptool": AddItems( DictItemsType.Grbs ); break;
                case "addrecievertool": AddItems( DictItemsType.Pbs ); break;
                case "addpodvedtool": AddItems( DictItemsType.GrbsPbs ); break;
                case "deletetool": DeleteNode(); break;
                case "selectalltool": SetNodesChecked( groupsTree.Nodes[0], true ); break;
                case "unselectall": SetNodesChecked( groupsTree.Nodes[0], false ); break;
                case "exporttool": ExportData(); break;
                case "importtool":
                    // The tree is reloaded only when ImportData reports that the model changed.
                    if (ImportData())
                    {
                        StartLoading( "Пожалуйста подождите, идет обновление данных ..." );
                    }
                    break;
                case "searchtool": SearchItem(); break;
            }
        }

        /// <summary>
        /// Добваить элементы в дерево
        /// </summary>
        private void AddItems( DictItemsType selectType )
        {
            // New items go under the first selected node. Its Group may be null if the Tag holds
            // something else, and that null is passed on as the parent.
            if (groupsTree.SelectedNodes == null || groupsTree.SelectedNodes.Count == 0)
            {
                return;
            }
            Group parentGroup = groupsTree.SelectedNodes[0].Tag as Group;
            // A null or empty array means nothing was chosen, so neither model nor tree is
            // touched.
            string[][] addedItems = m_groupsView.SelectItems( selectType, parentGroup );
            if (addedItems == null || addedItems.Length == 0)
            {
                return;
            }
            // The model creates the groups first, then the view appends nodes for them under the
            // same tree node, so the tree stays in step without a full reload.
            Group[] groups = m_groupsModel.AddGroups( parentGroup, addedItems );
            m_groupsView.AddGroups( groupsTree.SelectedNodes[0], groups );
        }

        /// <summary>
        /// Удалить выбранный элемент
        /// </summary>
        private void DeleteNode()
        {
            // Получим выделенные группы доступа
            List<Group> groups = GetSelectedGroups();
            // Unlike btnClean_Click, an empty list is also rejected here.
            if (groups == null || groups.Count == 0)
            {
                return;
            }
            // Deletion is done through the view, which receives the groups as an array.
            m_groupsView.DeleteGroups( groups.ToArray() );
        }

        /// <summary>
        /// Уснтановка состояния выделенных элементов
        /// </summary>
        /// <param name="node">узел, в котором идет поиск</param>
        /// <param name="state">требуемое состояние</param>
        private static void SetNodesChecked( UltraTreeNode node, bool state )
        {
            // Pre-order: the node itself is set first, then every descendant recursively.
            node.CheckedState = state ? CheckState.Checked : CheckState.Unchecked;
            if (!node.HasNodes)
            {
                return;
            }
            foreach (UltraTreeNode childNode in node.Nodes)
            {
                SetNodesChecked( childNode, state );
            }
        }

        /// <summary>
        /// Сохранение в XML
        /// </summary>
        private void ExportData()
        {
            // The default file name and the XML filter are shared with ImportData.
            SaveFileDialog saveDialog = new SaveFileDialog { FileName = "groupAdmin", DefaultExt = "xml", Filter = "Файлы XML (*.xml)|*.xml" };
            if (saveDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Export errors are logged and shown but not rethrown, so the dialog stays open.
            try
            {
                m_groupsModel.SaveGroupsToXml( saveDialog.FileName );
            }
            catch (Exception ex)
            {
                Loggers.Main.Error( "Ошибка сохранения дерева групп. ", ex );
                ChooseBox.Show( string.Format("Ошибка сохранения. \r\n{0}", ex.Message), "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error );
            }
        }

        /// <summary>
        /// Загрузка из XML
        /// </summary>
        /// <returns>Было ли изменено дерево</returns>
        private bool ImportData()
        {
            OpenFileDialog loadDialog = new OpenFileDialog { FileName = "groupAdmin", DefaultExt = "xml", Filter = "Файлы XML (*.xml)|*.xml" };
            if (loadDialog.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            // With an empty model there is nothing to overwrite, so replace is assumed without
            // asking.
            bool isReplace = true;
            
            // Спросим о затирании имеющихся данных
            if (m_groupsModel.HasGroups())
            {
                // Cancel aborts the import; Replace sets isReplace to true, and any other action
                // means add (false).
                FormAddReplaceCancel formExpQuestion = new FormAddReplaceCancel();
                formExpQuestion.ShowDialog();
                if (formExpQuestion.ExportAction == ExportOperation.Cancel)
                {
                    return false;
                }
                isReplace = formExpQuestion.ExportAction == ExportOperation.Replace;
            }
            try
            {
                // Returning true makes toolbarsManager_ToolClick reload the tree from the model.
                m_groupsModel.LoadGroupsFromXml( loadDialog.FileName, isReplace );
                return true;
            }
            catch (Exception ex)
            {
                Loggers.Main.Error( "Ошибка загрузки групп. ", ex );
                ChooseBox.Show( "Ошибка загрузки групп. ", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error );
                return false;
            }
        }

        /// <summary>
        /// Поиск по дереву
        /// </summary>
        private void SearchItem()
        {
            // An empty tree is reported before any dialog appears.
            if (groupsTree.Nodes.Count == 0)
            {
                ChooseBox.Show( "Невозможно произвести поиск в пустом дереве", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information );
                return;
            }
            // F3 clears m_showSearchForm, so the dialog is skipped and the saved value, direction
            // and case flag are reused. The dialog must return Yes for its values to be saved.
            if (m_showSearchForm)
            {
                FormSearch searchForm = new FormSearch { SearchValue = m_lastSearchValue, SearchUp = m_searchUp, CaseSensitive = m_caseSensitive };
                if (searchForm.ShowDialog() != DialogResult.Yes)
                {
                    return;
                }
                m_lastSearchValue = searchForm.SearchValue;
                m_caseSensitive = searchForm.CaseSensitive;
                m_searchUp = searchForm.SearchUp;
            }
            // A value that is empty after trimming does nothing, with no message.
            if (string.IsNullOrEmpty( m_lastSearchValue.Trim() ))
            {
                return;
            }
            UltraTreeNode foundNode = SearchValue();
            if (foundNode == null && groupsTree.Nodes.Count > 0)
            {
                ChooseBox.Show( "Значение не найдено", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information );
            }
            if (foundNode != null)
            {
                // Selecting the found node fires AfterSelect, which updates the labels. It also
                // becomes the point after which the next search (e.g. F3) continues.
                foundNode.Selected = true;
            }
        }

        /// <summary>
        /// Получить первую ноду в списке
        /// </summary>
        private static UltraTreeNode GetFirstNode( TreeNodesCollection nodes, bool isUpNode )
        {
            // isUpNode true returns the first node and false the last; callers pass !m_searchUp,
            // so a forward search starts at the first node.
            if (nodes == null || nodes.Count == 0)
            {
                return null;
            }
            // Example: for 3 nodes, a forward search gets nodes[0] and a backward search gets
            // nodes[2].
            return isUpNode ? nodes[0] : nodes[nodes.Count - 1];
        }

        /// <summary>
        /// Следующая видимая нода
        /// </summary>
        private static UltraTreeNode GetNextNode( UltraTreeNode curNode, bool isUpperNode )
        {
            if (curNode == null)
            {
                return null;
            }
            UltraTreeNode foundNode;
            do
            {
                // Previous sibling when searching up, next sibling otherwise.
                foundNode = curNode.GetSibling( isUpperNode ? NodePosition.Previous : NodePosition.Next );
                if (foundNode == null)
                {
                    // When there is no sibling in the search direction, the walk climbs through parents until
                    // one yields a node. It returns null once past the root.
                    curNode = curNode.Parent;
                }
            }
            while (curNode != null && foundNode == null);
            // The result is a sibling of the current node or of one of its ancestors, so together
            // with SearchValue's descent this gives a pre-order walk in the chosen direction.
            return foundNode;
        }

        /// <summary>
        /// Проверка вхождения значения в ноду
        /// </summary>
        private bool IsSearchedValue( UltraTreeNode node )
        {
            // удалим пробелы
            string searchValue = m_lastSearchValue.Trim();
            // The trimmed value is matched as a substring; in case-insensitive mode both sides are
            // lower-cased first.
            return m_caseSensitive ? node.Text.Contains( searchValue ) : node.Text.ToLower().Contains( searchValue.ToLower() );
        }

        /// <summary>
        /// Осуществляет поиск значения по дереву
        /// </summary>
        private UltraTreeNode SearchValue()
        {
            // The walk visits every node, starting at one end of the roots, and skips everything
            // up to and including the selected node. Example: order A, B, C with B selected; A is
            // skipped, B turns the flag off but is not tested, and C is the first node tested.
            // There is no wrap-around, so matches before the selection are not found.
            if (groupsTree.Nodes.Count == 0)
            {
                return null;
            }
            // Начнем поиск с самого первого / последнего
            UltraTreeNode selectedNode = GetFirstNode( groupsTree.Nodes, !m_searchUp );
            // Найдем выбранный элемент
            bool isSelected = true;
            // With no selection, isSelected is false and the very first node visited is already
            // tested.
            UltraTreeNode firstSelectedNode = groupsTree.SelectedNodes.Count == 0 ? null : groupsTree.SelectedNodes[0];
            if (firstSelectedNode == null)
            {
                isSelected = false;
            }
            while (selectedNode != null)
            {
                if (isSelected)
                {
                    // The flag turns off on reaching the selected node itself, so that node is
                    // excluded from the match.
                    isSelected = !ReferenceEquals( selectedNode, firstSelectedNode );
                }
                else
                {
                    if (IsSearchedValue( selectedNode ))
                    {
                        return selectedNode;
                    }
                }
                // Children are entered before siblings: the first child going forward, the last
                // child going up. Otherwise GetNextNode moves to a sibling or an ancestor's
                // sibling.
                selectedNode = selectedNode.Nodes.Count > 0 ? GetFirstNode( selectedNode.Nodes, !m_searchUp ) : GetNextNode( selectedNode, m_searchUp );
            }
            return null;
        }
        
        /// <summary>
        /// F3
        /// </summary>
        private void FormGroupAdmin_KeyUp( object sender, KeyEventArgs e )
        {
            // Only F3 is handled; other keys pass through.
            switch (e.KeyCode)
            {
                case Keys.F3:
                    // F3 - всегда Ок
                    m_showSearchForm = false;
                    // Searching with the dialog suppressed repeats the last search from the
                    // current selection; the flag is restored afterwards so Ctrl+F and the toolbar
                    // still show the dialog.
                    SearchItem();
                    m_showSearchForm = true;
                    break;
            }
        }
    }
}
