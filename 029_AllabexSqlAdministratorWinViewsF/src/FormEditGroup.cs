/*
 * Creates a database user group or edits an existing one; which constructor runs sets the mode. On
 * load, a background operation fetches the candidate subgroups and the group's users. Each table
 * gets an editable copy of its membership flag and is bound to one of two grids. Save validates
 * the name, then either creates the group and adds every checked row, or compares each row's
 * edited flag with the loaded flag and adds or removes only the changed names. Each long operation
 * goes through m_bgHandler, disables child controls first and reads its result from that handler
 * in the completion callback.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.DomainControllers;


namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// The two constructors fix the mode in m_new for the form's lifetime; Load, btOK_Click and the
    /// registered help topic all depend on it.
    /// </summary>
    public class FormEditGroup : Form
    {
        #region Constants

        /// <summary>
        /// Help topic ids; the constructors append .htm and register the result for the help button
        /// and help requests.
        /// </summary>
        private const string HELP_ID_NEW = "260102010501";
        private const string HELP_ID_EDIT = "26010201050402";
        /// <summary>
        /// Key passed to PluginHandler.Execute once a user's data has loaded.
        /// </summary>
        private const string EDIT_USER_PLUGIN = "Allabex.SqlAdministrator.Plugins.Menu.Node.EditUser@Allabex.SqlAdministrator.Plugins.dll";

        /// <summary>
        /// Membership flag as loaded from the database. It is never edited, so
        /// StartSavingGroupChanges can compare against it; the cast there reads it as an int
        /// holding 0 or 1.
        /// </summary>
        private const string CHECKED_COLUMN = "checked";
        /// <summary>
        /// Editable boolean copy of CHECKED_COLUMN that InitGrid adds to each table; the
        /// checkboxes, check-all, uncheck-all and both save paths read or write this column.
        /// </summary>
        private const string NEWCHECKED_COLUMN = "new_checked";
        /// <summary>
        /// Pixel width InitGrid gives the checkbox column.
        /// </summary>
        private const int NEWCHECKED_COLUMN_WIDTH = 20;
        private const string NAME_COLUMN = "NAME";
        private const string NOTE_COLUMN = "NOTE_ID";

        #endregion

        #region Designer fields

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
        private System.Windows.Forms.Panel FormEditGroup_Fill_Panel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormEditGroup_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormEditGroup_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormEditGroup_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormEditGroup_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor tbGroupName;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor tbComment;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraButton btOK;
        private Infragistics.Win.Misc.UltraButton ultraButton1;
        private Infragistics.Win.UltraWinGrid.UltraGrid subGroups;
        private Infragistics.Win.UltraWinGrid.UltraGrid groupUsers;

        #endregion

        #region Fields

        /// <summary>
        /// Passed to every DBServerOperationsController call the form makes.
        /// </summary>
        private readonly string m_dbName;
        /// <summary>
        /// True only when the single-argument constructor ran.
        /// </summary>
        private readonly bool m_new;
        /// <summary>
        /// Empty by default so the new-group mode shows blank name and note fields in Load.
        /// </summary>
        private readonly string m_groupName = "";
        private readonly string m_cNote = "";
        /// <summary>
        /// Handler of the latest background operation. Each Start method and EditSelected overwrite
        /// it, and the completion callbacks read Result from it, so a later operation replaces the
        /// one the callbacks would read.
        /// </summary>
        private IBackgroundHandler m_bgHandler;
        /// <summary>
        /// Returned by SetChildsEnabled when controls are disabled and handed back to it when they
        /// are re-enabled.
        /// </summary>
        private string[] m_skipControls;
        /// <summary>
        /// Stays 0 for a new group because only the edit constructor sets it, yet it is still
        /// passed to GetGroupUsers during load.
        /// </summary>
        private readonly int m_groupId;
        /// <summary>
        /// Name of the users-grid row being edited, captured on the UI thread before
        /// LoadingUserData runs in the background.
        /// </summary>
        private string m_activeUserName;
        /// <summary>
        /// Filled by LoadingUserData and handed to the plugin under the PROPERTIES key.
        /// </summary>
        private Hashtable m_userData;

        #endregion

        #region Public properties

        /// <summary>
        /// Assigned the trimmed name only after an edit succeeds; the create path does not set it.
        /// </summary>
        public string NewGroupName { get; private set; }

        /// <summary>
        /// Fallback for plugin argument keys other than PROPERTIES; when null, ArgValueGetter
        /// returns null for those keys.
        /// </summary>
        public ArgumentValueGetter ArgumentResolver { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Edit mode: Load makes the name box read-only, so the group cannot be renamed from this
        /// form.
        /// </summary>
        public FormEditGroup(string dbName, int groupId, string groupName, string cNote)
        {
            InitializeComponent();
            m_dbName = dbName;
            m_groupName = groupName;
            m_groupId = groupId;
            m_cNote = cNote;
            m_new = false;
            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID_EDIT));
        }

        /// <summary>
        /// Create mode: name, note and id keep their defaults, and the name box stays writable.
        /// </summary>
        public FormEditGroup(string dbName)
        {
            InitializeComponent();
            m_dbName = dbName;
            m_new = true;
            tbGroupName.Enabled = true;
            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID_NEW));
        }

        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Tab index 0 holds subGroups and index 1 holds groupUsers, an order
        /// that SetAllChecksActive, tabControl_SelectedTabChanged and the save code rely on. The
        /// tool keys saveTool, editTool, selectAllTool and deselectAllTool must match the cases in
        /// toolbarsManager_ToolClick. The cancel button closes the dialog through its DialogResult,
        /// with no handler.
        /// </summary>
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
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("standardToolbar");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("saveTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("selectAllTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("deselectAllTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("saveTool");
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("selectAllTool");
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("deselectAllTool");
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editTool");
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEditGroup));
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.subGroups = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.groupUsers = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.FormEditGroup_Fill_Panel = new System.Windows.Forms.Panel();
            this.tabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
            this.ultraButton1 = new Infragistics.Win.Misc.UltraButton();
            this.btOK = new Infragistics.Win.Misc.UltraButton();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.tbComment = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.tbGroupName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this._FormEditGroup_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FormEditGroup_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormEditGroup_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormEditGroup_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.subGroups)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupUsers)).BeginInit();
            this.FormEditGroup_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbGroupName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.subGroups);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(666, 285);
            // 
            // subGroups
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.subGroups.DisplayLayout.Appearance = appearance1;
            this.subGroups.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.subGroups.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.subGroups.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.subGroups.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.subGroups.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.subGroups.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.subGroups.DisplayLayout.MaxColScrollRegions = 1;
            this.subGroups.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.subGroups.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.subGroups.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.subGroups.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.subGroups.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.subGroups.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.subGroups.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.subGroups.DisplayLayout.Override.CellAppearance = appearance8;
            this.subGroups.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.subGroups.DisplayLayout.Override.CellPadding = 0;
            this.subGroups.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.subGroups.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.subGroups.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.subGroups.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.subGroups.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.subGroups.DisplayLayout.Override.RowAppearance = appearance11;
            this.subGroups.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.subGroups.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.subGroups.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.subGroups.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.subGroups.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.subGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.subGroups.Location = new System.Drawing.Point(0, 0);
            this.subGroups.Name = "subGroups";
            this.subGroups.Size = new System.Drawing.Size(666, 285);
            this.subGroups.TabIndex = 2;
            this.subGroups.Text = "ultraGrid1";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.groupUsers);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(666, 260);
            // 
            // groupUsers
            // 
            appearance13.BackColor = System.Drawing.SystemColors.Window;
            appearance13.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.groupUsers.DisplayLayout.Appearance = appearance13;
            this.groupUsers.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.groupUsers.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance14.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance14.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance14.BorderColor = System.Drawing.SystemColors.Window;
            this.groupUsers.DisplayLayout.GroupByBox.Appearance = appearance14;
            appearance15.ForeColor = System.Drawing.SystemColors.GrayText;
            this.groupUsers.DisplayLayout.GroupByBox.BandLabelAppearance = appearance15;
            this.groupUsers.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance16.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance16.BackColor2 = System.Drawing.SystemColors.Control;
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance16.ForeColor = System.Drawing.SystemColors.GrayText;
            this.groupUsers.DisplayLayout.GroupByBox.PromptAppearance = appearance16;
            this.groupUsers.DisplayLayout.MaxColScrollRegions = 1;
            this.groupUsers.DisplayLayout.MaxRowScrollRegions = 1;
            appearance17.BackColor = System.Drawing.SystemColors.Window;
            appearance17.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupUsers.DisplayLayout.Override.ActiveCellAppearance = appearance17;
            appearance18.BackColor = System.Drawing.SystemColors.Highlight;
            appearance18.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.groupUsers.DisplayLayout.Override.ActiveRowAppearance = appearance18;
            this.groupUsers.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.groupUsers.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.groupUsers.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance19.BackColor = System.Drawing.SystemColors.Window;
            this.groupUsers.DisplayLayout.Override.CardAreaAppearance = appearance19;
            appearance20.BorderColor = System.Drawing.Color.Silver;
            appearance20.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.groupUsers.DisplayLayout.Override.CellAppearance = appearance20;
            this.groupUsers.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.groupUsers.DisplayLayout.Override.CellPadding = 0;
            this.groupUsers.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance21.BackColor = System.Drawing.SystemColors.Control;
            appearance21.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance21.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance21.BorderColor = System.Drawing.SystemColors.Window;
            this.groupUsers.DisplayLayout.Override.GroupByRowAppearance = appearance21;
            appearance22.TextHAlignAsString = "Left";
            this.groupUsers.DisplayLayout.Override.HeaderAppearance = appearance22;
            this.groupUsers.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.groupUsers.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance23.BackColor = System.Drawing.SystemColors.Window;
            appearance23.BorderColor = System.Drawing.Color.Silver;
            this.groupUsers.DisplayLayout.Override.RowAppearance = appearance23;
            this.groupUsers.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance24.BackColor = System.Drawing.SystemColors.ControlLight;
            this.groupUsers.DisplayLayout.Override.TemplateAddRowAppearance = appearance24;
            this.groupUsers.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.groupUsers.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.groupUsers.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.groupUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupUsers.Location = new System.Drawing.Point(0, 0);
            this.groupUsers.Name = "groupUsers";
            this.groupUsers.Size = new System.Drawing.Size(666, 260);
            this.groupUsers.TabIndex = 2;
            this.groupUsers.Text = "ultraGrid1";
            // 
            // FormEditGroup_Fill_Panel
            // 
            this.FormEditGroup_Fill_Panel.Controls.Add(this.tabControl);
            this.FormEditGroup_Fill_Panel.Controls.Add(this.ksPanel1);
            this.FormEditGroup_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormEditGroup_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FormEditGroup_Fill_Panel.Location = new System.Drawing.Point(0, 27);
            this.FormEditGroup_Fill_Panel.Name = "FormEditGroup_Fill_Panel";
            this.FormEditGroup_Fill_Panel.Size = new System.Drawing.Size(694, 439);
            this.FormEditGroup_Fill_Panel.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabControl.Controls.Add(this.ultraTabPageControl1);
            this.tabControl.Controls.Add(this.ultraTabPageControl2);
            this.tabControl.Location = new System.Drawing.Point(12, 87);
            this.tabControl.Name = "tabControl";
            this.tabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabControl.Size = new System.Drawing.Size(670, 311);
            this.tabControl.TabIndex = 13;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Подгруппы";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Пользователи в группе";
            this.tabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            this.tabControl.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tabControl_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(666, 285);
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ultraButton1);
            this.ksPanel1.Controls.Add(this.btOK);
            this.ksPanel1.Controls.Add(this.ultraLabel2);
            this.ksPanel1.Controls.Add(this.tbComment);
            this.ksPanel1.Controls.Add(this.tbGroupName);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(694, 439);
            this.ksPanel1.TabIndex = 14;
            // 
            // ultraButton1
            // 
            this.ultraButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ultraButton1.Location = new System.Drawing.Point(607, 404);
            this.ultraButton1.Name = "ultraButton1";
            this.ultraButton1.Size = new System.Drawing.Size(75, 23);
            this.ultraButton1.TabIndex = 1;
            this.ultraButton1.Text = "Отмена";
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.Location = new System.Drawing.Point(526, 404);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 0;
            this.btOK.Text = "Сохранить";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // ultraLabel2
            // 
            appearance25.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel2.Appearance = appearance25;
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new System.Drawing.Point(12, 40);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(74, 14);
            this.ultraLabel2.TabIndex = 2;
            this.ultraLabel2.Text = "Примечание:";
            // 
            // tbComment
            // 
            this.tbComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbComment.Location = new System.Drawing.Point(13, 60);
            this.tbComment.Name = "tbComment";
            this.tbComment.Size = new System.Drawing.Size(669, 21);
            this.tbComment.TabIndex = 1;
            // 
            // tbGroupName
            // 
            this.tbGroupName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbGroupName.Location = new System.Drawing.Point(67, 11);
            this.tbGroupName.Name = "tbGroupName";
            this.tbGroupName.Size = new System.Drawing.Size(615, 21);
            this.tbGroupName.TabIndex = 0;
            // 
            // ultraLabel1
            // 
            appearance26.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel1.Appearance = appearance26;
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(12, 15);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(45, 14);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Группа:";
            // 
            // _FormEditGroup_Toolbars_Dock_Area_Left
            // 
            this._FormEditGroup_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormEditGroup_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FormEditGroup_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormEditGroup_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormEditGroup_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._FormEditGroup_Toolbars_Dock_Area_Left.Name = "_FormEditGroup_Toolbars_Dock_Area_Left";
            this._FormEditGroup_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 439);
            this._FormEditGroup_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            buttonTool2.InstanceProps.IsFirstInGroup = true;
            buttonTool3.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool4});
            ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Text = "standardToolbar";
            this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            appearance27.Image = Allabex.SqlAdministrator.WinViews.Properties.Resources.save;
            buttonTool5.SharedPropsInternal.AppearancesSmall.Appearance = appearance27;
            buttonTool5.SharedPropsInternal.Caption = "Сохранить";
            appearance28.Image = Allabex.SqlAdministrator.WinViews.Properties.Resources.galka;
            buttonTool6.SharedPropsInternal.AppearancesSmall.Appearance = appearance28;
            buttonTool6.SharedPropsInternal.Caption = "Отметить все";
            appearance29.Image = Allabex.SqlAdministrator.WinViews.Properties.Resources.unmark;
            buttonTool7.SharedPropsInternal.AppearancesSmall.Appearance = appearance29;
            buttonTool7.SharedPropsInternal.Caption = "Снять все";
            appearance30.Image = Allabex.SqlAdministrator.WinViews.Properties.Resources.edit;
            buttonTool8.SharedPropsInternal.AppearancesSmall.Appearance = appearance30;
            buttonTool8.SharedPropsInternal.Caption = "Редактирование";
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool5,
            buttonTool6,
            buttonTool7,
            buttonTool8});
            this.toolbarsManager.BeforeToolbarListDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolbarListDropdownEventHandler(this.toolbarsManager_BeforeToolbarListDropdown);
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // _FormEditGroup_Toolbars_Dock_Area_Right
            // 
            this._FormEditGroup_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormEditGroup_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormEditGroup_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormEditGroup_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormEditGroup_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(694, 27);
            this._FormEditGroup_Toolbars_Dock_Area_Right.Name = "_FormEditGroup_Toolbars_Dock_Area_Right";
            this._FormEditGroup_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 439);
            this._FormEditGroup_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormEditGroup_Toolbars_Dock_Area_Top
            // 
            this._FormEditGroup_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormEditGroup_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FormEditGroup_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormEditGroup_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormEditGroup_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormEditGroup_Toolbars_Dock_Area_Top.Name = "_FormEditGroup_Toolbars_Dock_Area_Top";
            this._FormEditGroup_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(694, 27);
            this._FormEditGroup_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormEditGroup_Toolbars_Dock_Area_Bottom
            // 
            this._FormEditGroup_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormEditGroup_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FormEditGroup_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormEditGroup_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormEditGroup_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 466);
            this._FormEditGroup_Toolbars_Dock_Area_Bottom.Name = "_FormEditGroup_Toolbars_Dock_Area_Bottom";
            this._FormEditGroup_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(694, 0);
            this._FormEditGroup_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // FormEditGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(694, 466);
            this.Controls.Add(this.FormEditGroup_Fill_Panel);
            this.Controls.Add(this._FormEditGroup_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormEditGroup_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormEditGroup_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormEditGroup_Toolbars_Dock_Area_Bottom);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEditGroup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Редактирование группы";
            this.Load += new System.EventHandler(this.FormEditGroup_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormEditGroup_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormEditGroup_HelpRequested);
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.subGroups)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupUsers)).EndInit();
            this.FormEditGroup_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbGroupName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region form_events

        /// <summary>
        /// Fills the fields, then starts the load. Controls are disabled just before
        /// ExecuteOperation and re-enabled by LoadingGroupsListCompleted. If no handler is
        /// obtained, the method returns before configuring the grids or disabling anything.
        /// </summary>
        private void FormEditGroup_Load(object sender, EventArgs e)
        {            
            if (m_new)
            {
                Text = "Создание новой группы";
            }

            tbGroupName.Text = m_groupName;
            tbGroupName.ReadOnly = !m_new;
            tbComment.Text = m_cNote;
            
            // The text in the name box is the only argument LoadingGroupsList receives.
            m_bgHandler = MTManager.GetBGHandler(
               BGHandlerTypes.GuiComponentBlocking,
               this,
               105,
               new BackgroundHelper(LoadingGroupsList, tbGroupName.Text),
               LoadingGroupsListCompleted,
               LoadingGroupsListFailed);

            if (m_bgHandler == null) return;

            GridUtils.ConfigureLite(subGroups);
            GridUtils.ConfigureLite(groupUsers);

            m_skipControls = Utils.SetChildsEnabled(this, false);
           
            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет получение данных...");
        }

        /// <summary>
        /// Runs in the background. A null groups table aborts the whole load through the failure
        /// callback. A failure to read users is only logged and leaves users null, which
        /// LoadingGroupsListCompleted treats as the signal to hide the users tab.
        /// </summary>
        private bool LoadingGroupsList(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // A new group has no name yet, so the query gets an empty string.
            string groupName = m_new ? "" : (string)arguments[0];

            DataTable groups = DBServerOperationsController.GetUsersGroups(m_dbName, "get_groups_list_for_group", groupName);
            if (groups == null)
                throw new Exception("Не инициализированы данные."); 

            DataTable users = null;

            try
            {
                users = DBServerOperationsController.GetGroupUsers(m_dbName, m_groupId);    
            }
            catch (Exception ex)
            {
                Loggers.Main.Error("Ошибка получения списка пользователей группы. ", ex);
            }            

            // Index 0 is groups and index 1 is users; LoadingGroupsListCompleted depends on this
            // order.
            result = new[] { groups, users };
            return true;
        }

        /// <summary>
        /// Re-enables controls, binds the tables and sets the visible headers; the NAME and NOTE_ID
        /// keys must exist in the returned tables for the column lookups.
        /// </summary>
        private void LoadingGroupsListCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);

            var dataFromDb = (DataTable[])m_bgHandler.Result;
            InitGrid(subGroups, dataFromDb[0]);
            subGroups.DisplayLayout.Bands[0].Columns[NEWCHECKED_COLUMN].Header.Caption = "M";
            subGroups.DisplayLayout.Bands[0].Columns[NAME_COLUMN].Header.Caption = "Наименование группы";
            subGroups.DisplayLayout.Bands[0].Columns[NOTE_COLUMN].Header.Caption = "Примечание";

            // Hiding the tab also makes StartSavingGroupChanges skip the users grid.
            if (dataFromDb[1] == null)
            {
                tabControl.Tabs[1].Visible = false;
            }
            else
            {
                InitGrid(groupUsers, dataFromDb[1]);
                groupUsers.DisplayLayout.Bands[0].Columns[NEWCHECKED_COLUMN].Header.Caption = "M";
                groupUsers.DisplayLayout.Bands[0].Columns[NAME_COLUMN].Header.Caption = "Наименование группы";
                groupUsers.DisplayLayout.Bands[0].Columns[NOTE_COLUMN].Header.Caption = "Примечание";
            }
        }

        /// <summary>
        /// Mutates the passed table by adding NEWCHECKED_COLUMN, so each table may go through here
        /// only once; a second call would add a duplicate column name, which DataTable rejects.
        /// </summary>
        private static void InitGrid(UltraGridBase grid, DataTable groupsTable)
        {
            groupsTable.Columns.Add(NEWCHECKED_COLUMN, typeof(bool));
                   
            foreach (DataRow row in groupsTable.Rows)
            {
                // Copies the loaded flag so edits land in the copy and the original remains the
                // baseline for the save comparison.
                row[NEWCHECKED_COLUMN] = row[CHECKED_COLUMN];
            }
       
            grid.DataSource = groupsTable;

            foreach (UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns)
            {
                // Shows only the checkbox, name and note columns, matching keys
                // case-insensitively.
                column.Hidden = !(
                    column.Key.Equals(NEWCHECKED_COLUMN, StringComparison.InvariantCultureIgnoreCase) ||
                    column.Key.Equals(NAME_COLUMN, StringComparison.InvariantCultureIgnoreCase) ||
                    column.Key.Equals(NOTE_COLUMN, StringComparison.InvariantCultureIgnoreCase));

                // Name and note can be selected but not edited, so the checkbox is the only
                // editable cell.
                if (!column.Hidden && !column.Key.Equals(NEWCHECKED_COLUMN, StringComparison.InvariantCultureIgnoreCase))
                {
                    column.CellActivation = Activation.ActivateOnly;
                    column.CellClickAction = CellClickAction.CellSelect;
                }
            }

            // Moves the checkbox to the first position at its fixed width.
            grid.DisplayLayout.Bands[0].Columns[NEWCHECKED_COLUMN].Header.VisiblePosition = 0;
            grid.DisplayLayout.Bands[0].Columns[NEWCHECKED_COLUMN].Width = NEWCHECKED_COLUMN_WIDTH;

            grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            grid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            grid.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
        }

        /// <summary>
        /// Runs when LoadingGroupsList throws, for example on a null groups table. The form closes
        /// because it has nothing to edit, so controls are not re-enabled here.
        /// </summary>
        private void LoadingGroupsListFailed(object sender, Exception ex)
        {
            Loggers.Main.Error("Ошибка получения групп пользователей. ", ex);
            ChooseBox.Show("Ошибка при получении групп\r\nПродолжение невозможно.");
            Close();
        }

        /// <summary>
        /// Shared by the button and the save tool, which passes null arguments that are never read.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            if (tbGroupName.Text.Trim() == "")
            {
                ChooseBox.Show("Введите имя группы.", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                return;
            }

            // The trimmed name is written back, so the character check, the save and NewGroupName
            // all use it.
            tbGroupName.Text = tbGroupName.Text.Trim();
            // Any of these characters rejects the name, including a space: "sales team" fails on
            // the space, while "sales_team" passes because underscore is not listed.
            // LastIndexOfAny returns -1 only when none of them occur.
            char[] invalidChars = { '<', '>', '?', '|', '#', '{', '}', '[', ']', '(', ')', '.', ',', '\'', '/', '\\', '|', '~', ':',';','*','&','^','%','$','@','-','+','№','"',' '};
            if (tbGroupName.Text.LastIndexOfAny(invalidChars) != -1)
            {
                ChooseBox.Show("Недопустимый символ в имени группы", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                return;
            }

            if (m_new)
            {
                StartCreatingNewGroup();
            }
            else
            {
                StartSavingGroupChanges();
            }            
        }

        /// <summary>
        /// Collects every checked name from both grids into one list, without telling subgroups
        /// from users, because both are added through the same controller call. If the users grid
        /// was never bound, its Rows collection is empty and adds nothing.
        /// </summary>
        private void StartCreatingNewGroup()
        {
            var subs = new List<string>();
            foreach (UltraGridRow record in subGroups.Rows)
            {
                if ((bool)record.Cells[NEWCHECKED_COLUMN].Value)
                    subs.Add(record.Cells[NAME_COLUMN].Text);
            }

            foreach (UltraGridRow record in groupUsers.Rows)
            {
                if ((bool)record.Cells[NEWCHECKED_COLUMN].Value)
                    subs.Add(record.Cells[NAME_COLUMN].Text);
            }

            m_bgHandler = MTManager.GetBGHandler(
                BGHandlerTypes.GuiComponentBlocking,
                this,
                105,
                new BackgroundHelper(
                    CreatingGroup,
                    tbGroupName.Text,
                    tbComment.Text,
                    subs
                ),
                CreatingGroupCompleted,
                CreatingGroupFailed);

            if (m_bgHandler == null) return;

            m_skipControls = Utils.SetChildsEnabled(this, false);

            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет сохранение группы...");
        }

        /// <summary>
        /// Runs in the background. Names that fail to join are returned as text rather than thrown,
        /// so a partial success keeps the new group.
        /// </summary>
        private bool CreatingGroup(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            string groupName = (string)arguments[0];
            string note = (string)arguments[1];
            var subsAndUsers = (List<string>)arguments[2];

            // добавляем новую группу
            DataTable dt = DBServerOperationsController.CreateGroup(m_dbName, groupName, note);
            // The group counts as created only when the first cell of the first row reads as 0; a
            // null table, no rows or any other value throws into CreatingGroupFailed.
            if (dt == null || dt.Rows.Count < 1 || Convert.ToInt64(dt.Rows[0].ItemArray[0].ToString()) != 0)
                throw new Exception("Ошибка добавления группы.");            

            // добавляем в новую группу подгруппы и неопределившихся пользователей               
            string res = "";     
            string x;            
            foreach (string name in subsAndUsers)            
            {
                // A non-empty string from the controller means this name failed; with failures on
                // A and B the result is " A", a line break, " B" and another line break.
                x = DBServerOperationsController.AddUserSubgroupIntoGroup(m_dbName, name, groupName);
                if (x != "")
                    res += string.Format(" {0}\r\n", name);
            }                        

            result = res;
            return true;
        }

        /// <summary>
        /// An empty result means every add succeeded, so the dialog closes with OK; otherwise the
        /// failed names are shown and the form stays open.
        /// </summary>
        private void CreatingGroupCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            var result = m_bgHandler.Result as string;

            if (string.IsNullOrEmpty(result))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                ChooseBox.Show(
                    string.Format("Ошибка добавления в подгруппы: \r\n{0}", result), 
                    "Ошибка", 
                    ChooseBoxButtons.OK, 
                    ChooseIcons.Error);
            }
        }

        /// <summary>
        /// Re-enables controls and leaves the dialog open so the user can change the input and save
        /// again.
        /// </summary>
        private void CreatingGroupFailed(object sender, Exception exception)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            Loggers.Main.Error("Ошибка создания группы. ", exception);
            ChooseBox.Show(
                string.Format("Ошибка добавления группы.\r\n{0}", exception.Message),
                "Ошибка",
                ChooseBoxButtons.OK,
                ChooseIcons.Error);
        }

        /// <summary>
        /// Builds add or remove actions only for rows whose edited flag differs from the loaded
        /// one. For example, checked 0 with new_checked true gives {true, name}, checked 1 with
        /// new_checked false gives {false, name}, and unchanged rows give nothing.
        /// </summary>
        private void StartSavingGroupChanges()
        {
            var actions = new List<object[]>();

            foreach (UltraGridRow record in subGroups.Rows)
            {
                var ch1 = (bool)record.Cells[NEWCHECKED_COLUMN].Value;
                var ch2 = (int)record.Cells[CHECKED_COLUMN].Value;
                var name = record.Cells[NAME_COLUMN].Text;

                //был false стал true
                if (ch1 && ch2 == 0)
                {
                    actions.Add(new object[] { true, name });
                }
                // был true стал false
                else if (!ch1 && ch2 == 1)
                {
                    actions.Add(new object[] { false, name });
                }
            }

            // The users grid is compared only when its tab is shown, which is exactly when
            // LoadingGroupsListCompleted bound it.
            if (tabControl.Tabs[1].Visible)
            {
                foreach (UltraGridRow record in groupUsers.Rows)
                {
                    var ch1 = (bool)record.Cells[NEWCHECKED_COLUMN].Value;
                    var ch2 = (int)record.Cells[CHECKED_COLUMN].Value;
                    var name = record.Cells[NAME_COLUMN].Text;

                    //был false стал true
                    if (ch1 && ch2 == 0)
                    {
                        actions.Add(new object[] { true, name });
                    }
                        // был true стал false
                    else if (!ch1 && ch2 == 1)
                    {
                        actions.Add(new object[] { false, name });
                    }
                }
            }

            m_bgHandler = MTManager.GetBGHandler(
                BGHandlerTypes.GuiComponentBlocking,
                this,
                105,
                new BackgroundHelper(
                    EditingGroup,
                    tbGroupName.Text,
                    tbComment.Text,
                    actions
                ),
                EditingGroupCompleted,
                EditingGroupFailed);

            if (m_bgHandler == null) return;

            m_skipControls = Utils.SetChildsEnabled(this, false);

            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет сохранением изменений...");
        }

        /// <summary>
        /// Saves the note first, then applies each action in list order. A failed EditGroup throws
        /// before any membership change; failed membership calls are collected into the result and
        /// logged with the controller's message.
        /// </summary>
        private bool EditingGroup(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            string  groupName = (string)arguments[0],
                    note = (string)arguments[1], 
                    res;
            var actions = (List<object[]>)arguments[2];
            result = null;

            // Called even when there are no actions, so a change to the note alone is still saved.
            bool r = DBServerOperationsController.EditGroup(m_dbName, groupName, note);
            if (!r)
                throw new Exception("Ошибка редактирования группы.");

            res = "";
            foreach (object[] action in actions)
            {
                // Despite its name, this flag selects adding (true) or removing (false), as
                // StartSavingGroupChanges sets it.
                bool isSubgroup = (bool)action[0];
                var subgroupName = (string)action[1];

                if (isSubgroup)
                {
                    string s2 = DBServerOperationsController.AddUserSubgroupIntoGroup(m_dbName, subgroupName, groupName);
                    if (!string.IsNullOrEmpty(s2))
                    {
                        var s3 = string.Format("Ошибка добавления подгруппы/пользователя {0} из группы {1}", subgroupName, groupName);
                        res += s3;
                        Loggers.Main.Error(s3 + s2);
                    }                    
                }
                else
                {
                    string s2 = DBServerOperationsController.RemoveUserSubgroupFromGroup(m_dbName, subgroupName, groupName);

                    if (!string.IsNullOrEmpty(s2))
                    {
                        var s3 = string.Format("Ошибка удаления подгруппы/пользователя {0} из группы {1}", subgroupName, groupName);
                        res += s3;
                        Loggers.Main.Error(s3 + s2);
                    }
                }                 
            }

            result = res;
            return true;
        }

        /// <summary>
        /// Any collected message keeps the form open. An empty result closes it with OK and exposes
        /// the name through NewGroupName.
        /// </summary>
        private void EditingGroupCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            var res = m_bgHandler.Result as string;

            if (!string.IsNullOrEmpty(res))
            {
                ChooseBox.Show(
                    string.Format("Ошибка изменения в подгруппах: \r\n{0}", res),
                    "Ошибка",
                    ChooseBoxButtons.OK,
                    ChooseIcons.Error);                
            }
            else
            {
                DialogResult = DialogResult.OK;
                NewGroupName = tbGroupName.Text;
                Close();
            }
        }

        /// <summary>
        /// Re-enables controls and reports the exception message; the form stays open.
        /// </summary>
        private void EditingGroupFailed(object sender, Exception exception)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            Loggers.Main.Error("Ошибка сохранения групп. ", exception);
            ChooseBox.Show(
                string.Format("Ошибка редактирования группы.\r\n{0}", exception.Message),
                "Ошибка",
                ChooseBoxButtons.OK,
                ChooseIcons.Error);
        }

        /// <summary>
        /// Dispatches on the tool keys defined in InitializeComponent; other keys are ignored.
        /// </summary>
        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "saveTool":
                    btOK_Click(null, null);
                    break;

                case "editTool":
                    EditSelected();
                    break;

                case "selectAllTool":
                    SetAllChecksActive(true);
                    break;

                case "deselectAllTool":
                    SetAllChecksActive(false);
                    break;
            }
        }

        #endregion

        #region Edit selected users

        /// <summary>
        /// Opens the user editor for the active row of the users grid and does nothing without an
        /// active row. The name is captured here because LoadingUserData reads it from the field,
        /// not from its arguments.
        /// </summary>
        private void EditSelected()
        {
            if (groupUsers.ActiveRow == null) return;

            m_activeUserName = groupUsers.ActiveRow.Cells[NAME_COLUMN].Text;

            m_bgHandler = MTManager.GetBGHandler(
                BGHandlerTypes.GuiComponentBlocking,
                this,
                105,
                new BackgroundHelper(LoadingUserData, tbGroupName.Text),
                LoadingUserDataCompleted,
                LoadingUserDataFailed);

            if (m_bgHandler == null) return;

            m_skipControls = Utils.SetChildsEnabled(this, false);

            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет получение данных...");
        }

        /// <summary>
        /// Runs in the background and stores the result in m_userData, which ArgValueGetter later
        /// hands to the plugin.
        /// </summary>
        private bool LoadingUserData(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            m_userData = DBServerOperationsController.GetUserData(m_dbName, m_activeUserName);
            result = m_userData;
            return true;
        }

        /// <summary>
        /// Hands control to the plugin, which pulls its inputs through ArgValueGetter and reports
        /// back through EditUserPluginCallBack.
        /// </summary>
        private void LoadingUserDataCompleted(object sender, CompleteState completestate)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);

            PluginHandler.Execute(
                EDIT_USER_PLUGIN,
                ArgValueGetter,
                EditUserPluginCallBack);
        }

        /// <summary>
        /// Only re-enables controls and reports the failure; the form stays open.
        /// </summary>
        private void LoadingUserDataFailed(object sender, Exception exception)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            ChooseBox.Show(
                string.Format("Ошибка получения даннх пользователя {0}", m_activeUserName),
                "Ошибка",
                ChooseBoxButtons.OK,
                ChooseIcons.Error);
        }

        /// <summary>
        /// Answers PROPERTIES itself and forwards every other key to ArgumentResolver, returning
        /// null when no resolver is set.
        /// </summary>
        private object ArgValueGetter(string key)
        {
            switch (key)
            {
                case "PROPERTIES":
                    return m_userData;

                default:
                    if (ArgumentResolver != null)
                        return ArgumentResolver(key);
                    break;
            }
            return null;
        }

        /// <summary>
        /// Anything other than a Hashtable, including null, leaves the row untouched. Otherwise the
        /// active row's name and note are replaced from the NAME and NOTE_ID entries; this method
        /// makes no database call.
        /// </summary>
        private void EditUserPluginCallBack(object value)
        {
            var newData = value as Hashtable;

            if (newData == null)
                return;

            groupUsers.ActiveRow.Cells[NAME_COLUMN].Value = newData[NAME_COLUMN];
            groupUsers.ActiveRow.Cells[NOTE_COLUMN].Value = newData[NOTE_COLUMN];
        }
        #endregion

        #region Tool events

        /// <summary>
        /// Отмечает все галочки на активной странице
        /// </summary>
        /// <param name="check">если равно true - ставить, false - снимать все галочки</param>
        private void SetAllChecksActive(bool check)
        {
            // Tab index 0 selects the subgroups grid; any other index selects the users grid.
            var activeGrid = tabControl.ActiveTab.Index == 0 ? subGroups : groupUsers;

            foreach (UltraGridRow record in activeGrid.Rows)
            {
                // Only the editable copy changes, so the comparison on save picks up each flipped
                // row.
                record.Cells[NEWCHECKED_COLUMN].Value = check;
            }
        }        

        #endregion

        private void tabControl_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            // The edit tool acts on groupUsers, so it is enabled only while tab index 1 is
            // selected.
            toolbarsManager.Tools["editTool"].SharedProps.Enabled = (tabControl.SelectedTab.Index == 1);
        }

        /// <summary>
        /// Cancelling suppresses the toolbar list dropdown, matching the locked, non-customizable
        /// toolbar.
        /// </summary>
        private void toolbarsManager_BeforeToolbarListDropdown(object sender, BeforeToolbarListDropdownEventArgs e)
        {
            e.Cancel = true;
        }

        #region Help
        /// <summary>
        /// Both help handlers show the topic the constructor registered for this form's mode.
        /// </summary>
        private void FormEditGroup_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            HelpManager.ShowHelp(this);
        }

        private void FormEditGroup_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }
        #endregion 
    }
}
