/*
 * Shows a dialog for resolving conflicts between a local and a base version of a desktop and its
 * labels, then writes the chosen values into the outcome tree. The constructor builds the controls
 * and stores the DesktopTreeSync. Initialize then binds its Conflict table to a grid, adds a
 * toolbar and turns the Select column into a two-choice combo. Toolbar clicks mark rows, or set
 * Select to 0 or 1 on checked rows. On OK, each table row is applied to the outcome desktop itself
 * or to the tree node whose LinkBase equals the row's Link, and the dialog closes. Local (L)
 * column values are taken when Select is 0 and base (B) values otherwise.
 */
using System.Data;
using System.Drawing;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoViews.Abstract;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tree;
using Allabex.Core.ResourceProvider;

namespace Allabex.Core.MonoViews.UI
{
    public class DesktopMergeLabels : NestedForm
    {
        /// <summary>
        /// Sync state that supplies the Conflict table shown in the grid and the DesktopTreeOutcome
        /// that the OK handler writes into.
        /// </summary>
        private readonly DesktopTreeSync m_dts;
        private KSPanel ksPanel1;
        private MonoButton ultraButton2;
        private MonoButton ultraButton1;
        private MonoGridControl ultraGrid1;
        private ToolbarsDockArea _ksPanel1_Toolbars_Dock_Area_Left;
        private ToolbarsManager ultraToolbarsManager1;
        private ToolbarsDockArea _ksPanel1_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _ksPanel1_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _ksPanel1_Toolbars_Dock_Area_Top;
        private MonoLabel label1;

        /// <summary>
        /// Alias of ultraGrid1 used by the rest of the form.
        /// </summary>
        private MonoGridControl Grid
        {
            get { return ultraGrid1; }
        }

        private ToolbarsManager DesktopToolBar
        {
            get { return ultraToolbarsManager1; }
        }

        private IContainer components = null;

        /// <summary>
        /// Order matters: the controls must exist and m_dts must be set before Initialize reads
        /// both.
        /// </summary>
        public DesktopMergeLabels(DesktopTreeSync dts)
        {
            InitializeComponent();

            m_dts = dts;
            Initialize();
        }

        private void Initialize()
        {
            // Replaces the designer caption with one that names the outcome desktop.
            Text = string.Format(@"Синхронизация стола - {0}", m_dts.DesktopTreeOutcome.Name);
            Icon = ResourceProvider.ResourceProvider.LoadIcon("allabex");
            CreateToolbar();

            TopMost = true;
            // Binding happens before the column lookups below, which index Grid.Columns by the
            // keys CHECKED and Select that the bound source has to supply.
            DataBind(m_dts.Conflict);
            GridUtils.ConfigureLite(Grid);

            // Maps grid column keys to the header captions passed to SetColumnPropertiesMultiBand.
            var fieldsAndCaptions = new Dictionary<string, string>
            {
                { "CHECKED", "M" },
                { "Name", "Наименование" },
                { "Select", "Источник" },
                { "TEXT", "Изменения" }
            };

            var colChk = Grid.Columns["CHECKED"];
            colChk.Header.Caption = "~CHK_" + colChk.Header.Caption;

            GridUtils.SetColumnPropertiesMultiBand(Grid, false, true, fieldsAndCaptions);
            var col = Grid.Columns["Select"];

            // Select holds 0 or 1, and the OK handler reads 0 as local and any other parsed value
            // as base. With NoEdit the cell is not edited in place, so in the shown code only the
            // btnLocal and btnBase toolbar buttons change it.
            col.Style = MonoGridColumnStyle.ComboBox;
            col.ValueList = new List<string> { "локальный", "базовый" };
            col.CellActivation = MonoActivation.NoEdit;

            // Detaching before attaching keeps a single subscription if Initialize runs more than
            // once.
            DesktopToolBar.ToolClick -= new ToolClickEventHandler(DesktopToolBar_ToolClick);
            DesktopToolBar.ToolClick += DesktopToolBar_ToolClick;

        }

        /// <summary>
        /// Dispatches on the tool keys assigned in CreateToolbar; unknown keys have no effect.
        /// </summary>
        private void DesktopToolBar_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "btnMark":
                    GridUtils.SelectAll(Grid);
                    break;
                case "btnUnmark":
                    GridUtils.GridUnSelectAll(Grid);
                    break;
                case "btnLocal":
                    {
                        // Only rows whose CHECKED cell is checked are changed; ultraButton1_Click
                        // reads 0 as "use the local (L) values".
                        var g = GridUtils.GetCheckedRows(Grid, "CHECKED");
                        foreach (var row in g)
                        {
                            row.Cells["Select"].Value = 0;
                        }

                        break;
                    }
                case "btnBase":
                    {
                        // 1 makes ultraButton1_Click take the base (B) columns for these rows.
                        var g = GridUtils.GetCheckedRows(Grid, "CHECKED");
                        foreach (var row in g)
                        {
                            row.Cells["Select"].Value = 1;
                        }

                        break;
                    }
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Rebinds the grid to a new source and redraws it. ultraButton1_Click casts DataSource to
        /// DataTable, so the source must be a DataTable for OK to work.
        /// </summary>
        public void DataBind(object dataSource)
        {
            this.Grid.DataSource = dataSource;
            Grid.DataBind();
            Grid.Refresh();
            Grid.Update();
        }

        private void DesktopMergeLabels_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Configure runs first so the buttons are added to a prepared manager; they appear on
        /// UltraToolbar1 in the order created.
        /// </summary>
        private void CreateToolbar()
        {
            //свойства барменеджера
            ToolbarUtils.Configure(DesktopToolBar, "Рабочий стол");
            //назначаем кнопки на панель
            CreateTool("btnMark", "Выделить", "galka", null);
            CreateTool("btnUnmark", "Снять выделение", "unmark", null);
            CreateTool("btnLocal", "Локальный", "desktop", null);
            CreateTool("btnBase", "Базовый", "server", null);
        }

        /// <summary>
        /// The tool is registered in the manager's Tools collection before an instance is placed on
        /// the parent menu or on UltraToolbar1, which InitializeComponent creates. When an image
        /// name is given, the second assignment replaces the first. The shown image is therefore
        /// the one loaded under the name with 32 appended, e.g. "galka" gives "galka32".
        /// </summary>
        private void CreateTool(string code, string caption, string image, PopupMenuTool menuTool)
        {
            var tool = new ButtonTool(code);

            tool.SharedProps.Caption = caption;
            tool.SharedProps.ToolTipText = caption;

            DesktopToolBar.Tools.Add(tool);
            if (menuTool != null)
            {
                menuTool.Tools.Add(tool);
            }
            else
            {
                DesktopToolBar.Toolbars["UltraToolbar1"].Tools.AddRange(new ToolBase[] { tool });
            }
            if (!string.IsNullOrEmpty(image))
            {
                DesktopToolBar.Tools[code].Image = ResourceProvider.ResourceProvider.LoadImage(image);
                DesktopToolBar.Tools[code].Image = ResourceProvider.ResourceProvider.LoadImage(string.Format(@"{0}32", image));
            }
        }

        /// <summary>
        /// Builds a drop-down menu tool and places it inside a parent menu or on UltraToolbar1.
        /// With no image it switches to text-only display and hides the drop-down arrow.
        /// </summary>
        private PopupMenuTool PopupMenuTool(string code, string caption, string image, PopupMenuTool menuToolParent)
        {
            var menu = new PopupMenuTool(code)
                {
                    SharedProps =
                        {
                            DisplayStyle = ToolDisplayStyle.ImageOnlyOnMenus,
                            Caption = caption,
                            ToolTipText = caption
                        },
                    DropDownArrowStyle = DropDownArrowStyle.DropDownButton
                };

            if (menuToolParent != null)
            {
                DesktopToolBar.Tools.Add(menu);
                menuToolParent.Tools.Add(menu);
            }
            else
            {
                DesktopToolBar.Tools.Add(menu);
                DesktopToolBar.Toolbars["UltraToolbar1"].Tools.AddRange(new ToolBase[] { menu });
            }

            if (!string.IsNullOrEmpty(image))
            {
                DesktopToolBar.Tools[code].Image = ResourceProvider.ResourceProvider.LoadImage(image);
                DesktopToolBar.Tools[code].Image = ResourceProvider.ResourceProvider.LoadImage(string.Format(@"{0}32", image));
            }
            else
            {
                menu.DropDownArrowStyle = DropDownArrowStyle.None;
                menu.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyOnMenus;
            }

            return menu;
        }

        /// <summary>
        /// Starts a new group at the tool with this key on the first toolbar; the tool must already
        /// be on that toolbar.
        /// </summary>
        private void CreateSeparator(string code)
        {
            var c = DesktopToolBar.Toolbars[0].Tools[code];
            c.InstanceProps.IsFirstInGroup = true;
        }

        /// <summary>
        /// Applies the user's choices to m_dts.DesktopTreeOutcome and closes. Rows are processed in
        /// table order and edits go straight into the outcome objects. An exception from Enum.Parse
        /// on an unknown mode value therefore leaves earlier rows applied and the dialog open.
        /// </summary>
        private void ultraButton1_Click(object sender, EventArgs e)
        {
            var dt = (DataTable)Grid.DataSource;
            // Marks all rows as unchanged before they are read.
            dt.AcceptChanges();

            // Index of outcome nodes by LinkBase; when two nodes share a LinkBase, the first one
            // met in Nodes is kept.
            var dict = new Dictionary<int, INode<INavigationItem>>();

            foreach (var n in m_dts.DesktopTreeOutcome.Tree.Nodes)
            {
                if (!dict.ContainsKey(((DesktopNode)n.Data).LinkBase))
                    dict.Add(((DesktopNode)n.Data).LinkBase, n);
            }

            foreach (DataRow r in dt.Rows)
            {

                // int.TryParse leaves 0 on failure, so an empty or DBNull IsDesktop makes the row
                // a label row, and an empty Select counts as a local choice.
                int isdesk;
                int.TryParse(r["IsDesktop"].ToString(), out isdesk);
                int res;
                int.TryParse(r["Select"].ToString(), out res);
                int w, h, locX, linkId, locY, x, y;

                if (isdesk == 1)
                {
                    // BackgroundChange is copied from the sync object whichever source is chosen.
                    m_dts.DesktopTreeOutcome.BackgroundChange = m_dts.BackgroundChange;
                    if (res == 0)
                    {
                        // Local choice: current values come from the L columns and Old* values
                        // from the B columns. Only DeskLName is checked, so a DBNull DeskBName
                        // becomes an empty OldName through DBNull.ToString.
                        if (r["DeskLName"] != DBNull.Value)
                        {
                            var newName = r["DeskLName"].ToString();
                            var oldName = r["DeskBName"].ToString();

                            m_dts.DesktopTreeOutcome.Name = newName;
                            m_dts.DesktopTreeOutcome.OldName = oldName;
                        }
                        // Both modes must be present; each is parsed into a DesktopBackgroundMode.
                        if (r["DeskLImageMode"] != DBNull.Value &&
                            r["DeskBImageMode"] != DBNull.Value)
                        {
                            var lMode =
                                (DesktopBackgroundMode)
                                Enum.Parse(typeof(DesktopBackgroundMode), r["DeskLImageMode"].ToString());
                            var oMode =
                                (DesktopBackgroundMode)
                                Enum.Parse(typeof(DesktopBackgroundMode), r["DeskBImageMode"].ToString());

                            m_dts.DesktopTreeOutcome.BackgroundMode = lMode;
                            m_dts.DesktopTreeOutcome.OldBackgroundMode = oMode;
                        }
                    }
                    else
                    {
                        // Base choice: current and Old* values both take the B value, so no
                        // difference remains between them.
                        if (r["DeskBName"] != DBNull.Value)
                        {
                            var newName = r["DeskBName"].ToString();

                            m_dts.DesktopTreeOutcome.Name = newName;
                            m_dts.DesktopTreeOutcome.OldName = newName;
                        }

                        if (r["DeskBImageMode"] != DBNull.Value)
                        {
                            var bMode = (DesktopBackgroundMode)Enum.Parse(typeof(DesktopBackgroundMode), r["DeskBImageMode"].ToString());

                            m_dts.DesktopTreeOutcome.BackgroundMode = bMode;
                            m_dts.DesktopTreeOutcome.OldBackgroundMode = bMode;
                        }
                    }
                }
                else
                {

                    // Label row: Link is matched against LinkBase, and rows with no matching node
                    // are skipped.
                    int.TryParse(r["Link"].ToString(), out linkId);

                    if (!dict.ContainsKey(linkId))
                        continue;

                    var navN = (DesktopNode)dict[linkId].Data;
                    if (res == 0)
                    {
                        if (r["LabelLName"] != DBNull.Value)
                        {
                            var newName = r["LabelLName"].ToString();
                            var oldName = r["LabelBName"].ToString();

                            navN.Name = newName;
                            navN.OldName = oldName;
                        }
                        // All four size fields must be non-null. locX and locY are reused to carry
                        // the base width and height, which become OldWidth and OldHeight; e.g. L
                        // 120x40 and B 100x30 give Width 120, Height 40, OldWidth 100, OldHeight
                        // 30.
                        if (r["LabelLWidth"] != DBNull.Value &&
                            r["LabelLHeight"] != DBNull.Value &&
                            r["LabelBWidth"] != DBNull.Value &&
                            r["LabelBHeight"] != DBNull.Value)
                        {

                            int.TryParse(r["LabelLWidth"].ToString(), out w);
                            int.TryParse(r["LabelLHeight"].ToString(), out h);
                            int.TryParse(r["LabelBWidth"].ToString(), out locX);
                            int.TryParse(r["LabelBHeight"].ToString(), out locY);

                            if (dict.ContainsKey(linkId))
                            {
                                navN.Width = w;
                                navN.Height = h;
                                navN.OldWidth = locX;
                                navN.OldHeight = locY;
                            }
                        }
                        // Position follows the same rule: the local point becomes Position and the
                        // base point becomes OldPosition.
                        if (r["LabelLX"] != DBNull.Value &&
                            r["LabelLY"] != DBNull.Value &&
                            r["LabelBX"] != DBNull.Value &&
                            r["LabelBY"] != DBNull.Value)
                        {

                            int.TryParse(r["LabelLX"].ToString(), out x);
                            int.TryParse(r["LabelLY"].ToString(), out y);
                            int.TryParse(r["LabelBX"].ToString(), out locX);
                            int.TryParse(r["LabelBY"].ToString(), out locY);


                            if (dict.ContainsKey(linkId))
                            {
                                navN.Position = new Point(x, y);
                                navN.OldPosition = new Point(locX, locY);
                            }
                        }
                    }
                    else
                    {
                        if (r["LabelBName"] != DBNull.Value)
                        {
                            var newName = r["LabelBName"].ToString();

                            navN.Name = newName;
                            navN.OldName = newName;
                        }

                        // Base size needs only the two B fields and is written to both the current
                        // and the old width and height.
                        if (r["LabelBWidth"] != DBNull.Value && r["LabelBHeight"] != DBNull.Value)
                        {
                            int.TryParse(r["LabelBWidth"].ToString(), out w);
                            int.TryParse(r["LabelBHeight"].ToString(), out h);

                            if (dict.ContainsKey(linkId))
                            {
                                navN.Width = w;
                                navN.OldWidth = w;
                                navN.Height = h;
                                navN.OldHeight = h;
                            }

                        }
                        // The base position likewise sets Position and OldPosition to the same
                        // point.
                        if (r["LabelBX"] != DBNull.Value && r["LabelBY"] != DBNull.Value)
                        {
                            int.TryParse(r["LabelBX"].ToString(), out x);
                            int.TryParse(r["LabelBY"].ToString(), out y);


                            if (dict.ContainsKey(linkId))
                            {
                                navN.Position = new Point(x, y);
                                navN.OldPosition = new Point(x, y);
                            }
                        }
                    }

                }
            }

            // Reached only after every row has been applied.
            Close();
        }

        /// <summary>
        /// Releases the designer container, which the toolbar manager was constructed with, then
        /// lets the base form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a panel holding the label, the grid, OK and Cancel buttons, and four
        /// toolbar dock areas bound to ultraToolbarsManager1. The manager gets the single toolbar
        /// UltraToolbar1 used by CreateTool and PopupMenuTool. Only OK has a Click handler; Cancel
        /// just sets its DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var ultraToolbar1 = new Toolbar("UltraToolbar1");
            ksPanel1 = new KSPanel();
            ultraButton2 = new MonoButton();
            ultraButton1 = new MonoButton();
            ultraGrid1 = new MonoGridControl();
            _ksPanel1_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            ultraToolbarsManager1 = new ToolbarsManager(components);
            _ksPanel1_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            _ksPanel1_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            _ksPanel1_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            label1 = new MonoLabel();
            ksPanel1.SuspendLayout();
            ((ISupportInitialize)ultraGrid1).BeginInit();
            ((ISupportInitialize)ultraToolbarsManager1).BeginInit();
            SuspendLayout();
            // 
            // ksPanel1
            // 
            ksPanel1.AutoScroll = false;
            ksPanel1.Controls.Add(label1);
            ksPanel1.Controls.Add(ultraButton2);
            ksPanel1.Controls.Add(ultraButton1);
            ksPanel1.Controls.Add(ultraGrid1);
            ksPanel1.Controls.Add(_ksPanel1_Toolbars_Dock_Area_Left);
            ksPanel1.Controls.Add(_ksPanel1_Toolbars_Dock_Area_Right);
            ksPanel1.Controls.Add(_ksPanel1_Toolbars_Dock_Area_Bottom);
            ksPanel1.Controls.Add(_ksPanel1_Toolbars_Dock_Area_Top);
            ksPanel1.Dock = MonoDockStyle.Fill;
            ksPanel1.Location = new Point(0, 0);
            ksPanel1.Name = "ksPanel1";
            ksPanel1.Size = new Size(676, 284);
            ksPanel1.TabIndex = 0;
            // 
            // ultraButton2
            // 
            ultraButton2.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            ultraButton2.DialogResult = MonoDialogResult.Cancel;
            ultraButton2.Location = new Point(589, 249);
            ultraButton2.Name = "ultraButton2";
            ultraButton2.Size = new Size(75, 23);
            ultraButton2.TabIndex = 6;
            ultraButton2.Text = "Отмена";
            // 
            // ultraButton1
            // 
            ultraButton1.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            ultraButton1.DialogResult = MonoDialogResult.OK;
            ultraButton1.Location = new Point(508, 249);
            ultraButton1.Name = "ultraButton1";
            ultraButton1.Size = new Size(75, 23);
            ultraButton1.TabIndex = 5;
            ultraButton1.Text = "OK";
            ultraButton1.Click += new EventHandler(ultraButton1_Click);
            // 
            // ultraGrid1
            // 
            ultraGrid1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            ultraGrid1.Location = new Point(0, 71);
            ultraGrid1.Name = "ultraGrid1";
            ultraGrid1.Size = new Size(676, 172);
            ultraGrid1.TabIndex = 4;
            ultraGrid1.Text = "ultraGrid1";
            // 
            // _ksPanel1_Toolbars_Dock_Area_Left
            // 
            _ksPanel1_Toolbars_Dock_Area_Left.BackColor = SystemColors.Control;
            _ksPanel1_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            _ksPanel1_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            _ksPanel1_Toolbars_Dock_Area_Left.Location = new Point(0, 23);
            _ksPanel1_Toolbars_Dock_Area_Left.Name = "_ksPanel1_Toolbars_Dock_Area_Left";
            _ksPanel1_Toolbars_Dock_Area_Left.Size = new Size(0, 261);
            _ksPanel1_Toolbars_Dock_Area_Left.ToolbarsManager = ultraToolbarsManager1;
            // 
            // ultraToolbarsManager1
            // 
            ultraToolbarsManager1.Toolbars.AddRange(new Toolbar[] { ultraToolbar1 });
            // 
            // _ksPanel1_Toolbars_Dock_Area_Right
            // 
            _ksPanel1_Toolbars_Dock_Area_Right.BackColor = SystemColors.Control;
            _ksPanel1_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            _ksPanel1_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            _ksPanel1_Toolbars_Dock_Area_Right.Location = new Point(676, 23);
            _ksPanel1_Toolbars_Dock_Area_Right.Name = "_ksPanel1_Toolbars_Dock_Area_Right";
            _ksPanel1_Toolbars_Dock_Area_Right.Size = new Size(0, 261);
            _ksPanel1_Toolbars_Dock_Area_Right.ToolbarsManager = ultraToolbarsManager1;
            // 
            // _ksPanel1_Toolbars_Dock_Area_Bottom
            // 
            _ksPanel1_Toolbars_Dock_Area_Bottom.BackColor = SystemColors.Control;
            _ksPanel1_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            _ksPanel1_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            _ksPanel1_Toolbars_Dock_Area_Bottom.Location = new Point(0, 284);
            _ksPanel1_Toolbars_Dock_Area_Bottom.Name = "_ksPanel1_Toolbars_Dock_Area_Bottom";
            _ksPanel1_Toolbars_Dock_Area_Bottom.Size = new Size(676, 0);
            _ksPanel1_Toolbars_Dock_Area_Bottom.ToolbarsManager = ultraToolbarsManager1;
            // 
            // _ksPanel1_Toolbars_Dock_Area_Top
            // 
            _ksPanel1_Toolbars_Dock_Area_Top.BackColor = SystemColors.Control;
            _ksPanel1_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            _ksPanel1_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            _ksPanel1_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
            _ksPanel1_Toolbars_Dock_Area_Top.Name = "_ksPanel1_Toolbars_Dock_Area_Top";
            _ksPanel1_Toolbars_Dock_Area_Top.Size = new Size(676, 23);
            _ksPanel1_Toolbars_Dock_Area_Top.ToolbarsManager = ultraToolbarsManager1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 39);
            label1.Name = "label1";
            label1.Size = new Size(256, 13);
            label1.TabIndex = 11;
            label1.Text = "Укажите источник, чьи данные будут сохранены.";
            // 
            // DesktopMergeLabels
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Size = new Size(676, 284);
            Controls.Add(ksPanel1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DesktopMergeLabels";
            StartPosition = MonoFormStartPosition.CenterScreen;
            Text = "Синхронизация ярлыков";
            Load += new EventHandler(DesktopMergeLabels_Load);
            ksPanel1.ResumeLayout(false);
            ksPanel1.PerformLayout();
            ((ISupportInitialize)ultraGrid1).EndInit();
            ((ISupportInitialize)ultraToolbarsManager1).EndInit();
            ResumeLayout(false);
        }
    }
}
