/*
 * Hosts an analyser that parses expressions typed into a multi-line box, using the first two
 * tables of the current relational outcome, and shows the parsed result in a grid beside a tree
 * docked on the left. Pressing the button runs ultraButton1_Click. A single line is parsed as one
 * expression and its result table is shown as is. Several lines are parsed as a batch and merged
 * into one table that has an added Template column. The tree is built on load and rebuilt on every
 * RefreshView, and the expression box joins the view's profile save and load, so its text is kept
 * between sessions.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.MonoViews.UI;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.SplitContainer;
using Allabex.Core.MonoControls.ToolBar;

namespace Allabex.Budget.MonoViews.UI
{
    public partial class DataPrimitivesView : DocumentTreeView, Allabex.Budget.Views.IDataPrimitivesView
    {
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        private Allabex.Core.MonoControls.MonoPanel ultraPanel2;
        private Allabex.Core.MonoControls.Misc.MonoButton btnGo;
        private Allabex.Core.MonoControls.MonoLabel lblResult;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel1;
        /// <summary>
        /// Multi-line expression input; its text is the only input to the parse in
        /// ultraButton1_Click.
        /// </summary>
        private Allabex.Meta.MonoViews.KSControls.KSTextBox2 kstbExpr;
        /// <summary>
        /// Result grid, rebound with a new DataTable on every successful parse.
        /// </summary>
        private Allabex.Core.MonoViews.Controls.KSCtrlGrid2 ksGridResult;
        private Allabex.Core.MonoControls.SplitContainer.MonoSplitter ultraSplitter1;
        private Allabex.Core.MonoControls.MonoPanel ultraPanel1;
        private Allabex.Core.MonoViews.Controls.KSTree tree;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager ultraToolbarsManager1;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DataPrimitivesView_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DataPrimitivesView_Toolbars_Dock_Area_Right;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DataPrimitivesView_Toolbars_Dock_Area_Bottom;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _DataPrimitivesView_Toolbars_Dock_Area_Top;
        private System.ComponentModel.IContainer components = null;
        #region Constructor, Properties

        public DataPrimitivesView()
        {
            // AutoScaleMode is set before InitializeComponent, and scaling and the platform font
            // are applied afterwards, once every child control exists.
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.None;

            InitializeComponent();

            Allabex.Core.MonoViews.Utils.FormUtils.ScaleForm(this);
            Allabex.Core.MonoViews.Utils.FormUtils.SetPlatformSpecificFont(this);
        }

        public override MonoTree MainTree
        {
            get { return tree.Tree; }
        }

        public override ToolbarsManager ToolbarsManager
        {
            get { return ultraToolbarsManager1; }
        }

        #endregion

        #region Base methods

        protected override void OnHandleCreated( EventArgs e )
        {
            base.OnHandleCreated( e );

            this.Icon = ResourceProvider.LoadIconFromImage( "analyse" );
            // The tree's profile is stored under this key.
            MainTreeProfileKey = "TemplateTree";
        }

        protected override void SaveProfile()
        {
            base.SaveProfile();
            // The expression box's profile is saved and loaded together with the base profile;
            // with SaveTextInProfile turned on in OnLoad, the typed expression is part of it.
            kstbExpr.SaveProfile();
        }

        protected override void LoadProfile()
        {
            base.LoadProfile();
            kstbExpr.LoadProfile();
        }

        protected override void OnLoad( System.EventArgs e )
        {
            btnGo.Click += new EventHandler(ultraButton1_Click);

            kstbExpr.WordWrap = false;
            // Overrides the designer's false, so the expression text is kept in the profile.
            kstbExpr.SaveTextInProfile = true;
            kstbExpr.ShowOverflowIndicator = true;

            TreeUtils.Configure(MainTree);

            MainTree.AllowDrop = true;
            // The tree is built before base.OnLoad runs; the drag and check handlers are attached
            // only after it.
            BuildUltraTree(true);
			base.OnLoad(e);

            MainTree.DragOver += new MonoDragEventHandler(MainTree_DragOver);
            MainTree.DragDrop += new MonoDragEventHandler(MainTree_DragDrop);
            MainTree.AfterCheck += MainTree_AfterCheck;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            tree.ShowHideSearchPanel(false);
        }
        #endregion

        void ultraButton1_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(kstbExpr.Text))
                return;

            DataSet dset = ((Allabex.Core.Data.RelationalOutcome)OutcomeInfo.Outcome).Data;
            var primparser = new Allabex.Budget.DataPrimitivesParser.Parser(dset.Tables[0], dset.Tables[1]);

            // Trailing newline characters are trimmed before splitting, so "a" followed by one
            // line break counts as one line, while "a", a line break and "b" counts as two and
            // goes to the batch branch.
            if (kstbExpr.Text.TrimEnd(System.Environment.NewLine.ToCharArray()).Split(new string[] { System.Environment.NewLine },
                StringSplitOptions.None).Length == 1)
            {

                try
                {
                    DataTable tbl = primparser.ParseAndReturnDataTable(kstbExpr.Text);
                    // A null or empty result clears the grid to a message instead of binding an
                    // empty table.
                    if (tbl == null  || tbl.Rows.Count == 0)
                    {
                        lblResult.Text = "Результат:";
                        ksGridResult.ShowNullText("Не удалось разобрать выражение.");
                        return;
                    }
                    lblResult.Text = string.Format("Результат разбора: применен '{0}'", tbl.TableName);
                    ksGridResult.DataBind(tbl);
                    GridUtils.Configure(ksGridResult.MonoGrid);
                    ksGridResult.HideNullText();
                }
                catch (Exception x)
                {
                    // Only parser errors are logged and shown to the user; any other exception is
                    // rethrown unchanged.
                    if (x is Allabex.Budget.DataPrimitivesParser.ParserException)
                    {
                        ErrorHelper.LogError("Ошибка разбора выражения.", x);
                        ErrorHelper.ShowError(string.Format("Ошибка разбора выражения: {0}.", x.Message));
                        return;
                    }

                    throw;
                }
            }
            else
            {
                lblResult.Text = "Результат:";
                // RemoveEmptyEntries drops blank lines, so i below counts only non-empty
                // expressions.
                string[] exprs = kstbExpr.Text.TrimEnd(System.Environment.NewLine.ToCharArray()).Split(new string[] { System.Environment.NewLine }
                    , StringSplitOptions.RemoveEmptyEntries);
                DataTable tbl = null;
                List<int> templnotfoundindexes = new List<int>();
                int i = 0;
                foreach (var expr in exprs)
                {
                    try
                    {
                        DataTable privtbl = primparser.ParseAndReturnDataTable(expr);
                        if (privtbl == null)
                        {
                            // An expression that yields no table records its position and gets no
                            // row yet; a placeholder row is inserted for it after the loop.
                            templnotfoundindexes.Add(i++);
                            continue;
                        }
                        if (tbl == null)
                        {
                            // The first successful result is copied to seed the merged table, and
                            // a Template column holding the result's table name is added to it.
                            tbl = privtbl.Copy();
                            tbl.Columns.Add("Template");
                            tbl.Rows[0]["Template"] = privtbl.TableName;
                        }
                        else
                        {
                            foreach (DataColumn col in privtbl.Columns)
                            {
                                // Later results may carry columns the merged table lacks; they are
                                // added by name, so every result's values have a place to go.
                                if (tbl.Columns.IndexOf(col.ColumnName) < 0)
                                {
                                    tbl.Columns.Add(col.ColumnName);
                                }
                            }

                            DataRow newrow = tbl.NewRow();
                            // Only the first row of each parse result goes into the merged table.
                            Allabex.Core.Utils.MacroUtils.CopyRow(privtbl.Rows[0], newrow);
                            newrow["Template"] = privtbl.TableName;
                            tbl.Rows.Add(newrow);
                        }
                        i++;
                    }
                    catch (Exception x)
                    {
                        if (x is Allabex.Budget.DataPrimitivesParser.ParserException)
                        {
                            ErrorHelper.LogError("Ошибка разбора выражения.", x);
                            ErrorHelper.ShowError(string.Format("Ошибка разбора выражения: {0}.", x.Message));
                            // A parser error on any line aborts the whole batch, and the rows
                            // merged so far are never shown.
                            return;
                        }

                        throw;
                    }
                }
                if(tbl != null)
                {
                    // Positions are recorded in ascending order, so inserting each one in turn
                    // restores the input order. Example: for A, X and C where X yields null, the
                    // table holds rows A and C, position 1 is recorded, and the insert gives A,
                    // placeholder, C.
                    foreach (var position in templnotfoundindexes)
                    {
                        DataRow newrow = tbl.NewRow();
                        newrow["Template"] = "Не найден шаблон";
                        tbl.Rows.InsertAt(newrow, position);
                    }
                    ksGridResult.DataBind(tbl);
                    GridUtils.Configure(ksGridResult.MonoGrid);
                    ksGridResult.HideNullText();
                    ksGridResult.MonoGrid.Columns["Template"].Header.Caption = "Шаблон";
                }
                else
                    ksGridResult.ShowNullText("Не удалось разобрать выражения.");
            }
        }

        public override void RefreshView(IViewState viewState)
        {
            // The profile is saved before the tree is rebuilt, so the current state is kept across
            // the rebuild.
            SaveProfile();
            BuildUltraTree(true);
            
            base.RefreshView(viewState);
        }

        #region Рабочий стол

        private void OnMainTreeAfterActivate(object sender, NodeEventArgs e)
        {
            MainTree.ActiveNode.Selected = true;
        }

        private void MainTree_DragDrop(object sender, MonoDragEventArgs e)
        {
        }

        private void MainTree_DragOver(object sender, MonoDragEventArgs e)
        {
        }

        #endregion Рабочий стол

        private void MainTree_SelectionDragStart(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 200-wide tree panel docked left, a 6-wide splitter, and a filling panel that
        /// holds the expression box, the button, the result label and a grid that stretches with
        /// the view. Four zero-size toolbar dock areas are bound to the toolbar manager.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ultraPanel2 = new Allabex.Core.MonoControls.MonoPanel();
            this.btnGo = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.lblResult = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
            this.kstbExpr = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
            this.ksGridResult = new Allabex.Core.MonoViews.Controls.KSCtrlGrid2();
            this.ultraSplitter1 = new Allabex.Core.MonoControls.SplitContainer.MonoSplitter();
            this.ultraPanel1 = new Allabex.Core.MonoControls.MonoPanel();
            this.tree = new Allabex.Core.MonoViews.Controls.KSTree();
            this.ultraToolbarsManager1 = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._DataPrimitivesView_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._DataPrimitivesView_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._DataPrimitivesView_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._DataPrimitivesView_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ksPanel1.SuspendLayout();
            this.ultraPanel2.SuspendLayout();
            this.ultraPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kstbExpr)).BeginInit();
            this.ultraPanel1.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ultraPanel2);
            this.ksPanel1.Controls.Add(this.ultraSplitter1);
            this.ksPanel1.Controls.Add(this.ultraPanel1);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(955, 484);
            this.ksPanel1.TabIndex = 0;
            // 
            // ultraPanel2
            // 
            this.ultraPanel2.Controls.Add(this.btnGo);
            this.ultraPanel2.Controls.Add(this.lblResult);
            this.ultraPanel2.Controls.Add(this.ultraLabel1);
            this.ultraPanel2.Controls.Add(this.kstbExpr);
            this.ultraPanel2.Controls.Add(this.ksGridResult);
            this.ultraPanel2.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ultraPanel2.Location = new System.Drawing.Point(206, 0);
            this.ultraPanel2.Name = "ultraPanel2";
            this.ultraPanel2.Size = new System.Drawing.Size(749, 484);
            this.ultraPanel2.TabIndex = 2;
            // 
            // btnGo
            // 
            this.btnGo.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnGo.Location = new System.Drawing.Point(664, 188);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(75, 23);
            this.btnGo.TabIndex = 11;
            this.btnGo.Text = "Анализ";
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Location = new System.Drawing.Point(10, 205);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(62, 14);
            this.lblResult.TabIndex = 10;
            this.lblResult.Text = "Результат:";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(10, 16);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(69, 14);
            this.ultraLabel1.TabIndex = 9;
            this.ultraLabel1.Text = "Выражение:";
            // 
            // kstbExpr
            // 
            this.kstbExpr.AllowEmpty = false;
            this.kstbExpr.AltVisible = false;
            this.kstbExpr.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.kstbExpr.DictionaryEnabled = false;
            this.kstbExpr.DictionaryName = null;
            this.kstbExpr.DisableChangeBackColor = false;
            this.kstbExpr.DoNotShowSelectForm = false;
            this.kstbExpr.KSControls = null;
            this.kstbExpr.LabelControl = null;
            this.kstbExpr.Location = new System.Drawing.Point(10, 36);
            this.kstbExpr.Multiline = true;
            this.kstbExpr.Name = "kstbExpr";
            this.kstbExpr.OutcomeInfo = null;
            this.kstbExpr.ProfileKey = null;
            this.kstbExpr.SaveTextInProfile = false;
            this.kstbExpr.Schema = null;
            this.kstbExpr.Size = new System.Drawing.Size(729, 146);
            this.kstbExpr.TabIndex = 8;
            this.kstbExpr.VisibleFields = null;
            // 
            // ksGridResult
            // 
            this.ksGridResult.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
                        | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ksGridResult.EnabledGroup = false;
            this.ksGridResult.Location = new System.Drawing.Point(10, 225);
            this.ksGridResult.Name = "ksGridResult";
            this.ksGridResult.ProfileEnabled = false;
            this.ksGridResult.ProfileKey = null;
            this.ksGridResult.Size = new System.Drawing.Size(729, 252);
            this.ksGridResult.SyncFilterWithGroup = false;
            this.ksGridResult.TabIndex = 7;
            // 
            // ultraSplitter1
            // 
            this.ultraSplitter1.Location = new System.Drawing.Point(200, 0);
            this.ultraSplitter1.Name = "ultraSplitter1";
            this.ultraSplitter1.Size = new System.Drawing.Size(6, 484);
            this.ultraSplitter1.TabIndex = 1;
            // 
            // ultraPanel1
            // 
            this.ultraPanel1.Controls.Add(this.tree);
            this.ultraPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Left;
            this.ultraPanel1.Location = new System.Drawing.Point(0, 0);
            this.ultraPanel1.Name = "ultraPanel1";
            this.ultraPanel1.Size = new System.Drawing.Size(200, 484);
            this.ultraPanel1.TabIndex = 0;
            // 
            // tree
            // 
            this.tree.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Name = "tree";
            this.tree.Padding = new Allabex.Core.MonoControls.MonoPadding(5);
            this.tree.Size = new System.Drawing.Size(200, 484);
            this.tree.TabIndex = 0;
            // 
            // _DataPrimitivesView_Toolbars_Dock_Area_Left
            // 
            this._DataPrimitivesView_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._DataPrimitivesView_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._DataPrimitivesView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._DataPrimitivesView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._DataPrimitivesView_Toolbars_Dock_Area_Left.Name = "_DataPrimitivesView_Toolbars_Dock_Area_Left";
            this._DataPrimitivesView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 484);
            this._DataPrimitivesView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _DataPrimitivesView_Toolbars_Dock_Area_Right
            // 
            this._DataPrimitivesView_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._DataPrimitivesView_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._DataPrimitivesView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._DataPrimitivesView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(955, 0);
            this._DataPrimitivesView_Toolbars_Dock_Area_Right.Name = "_DataPrimitivesView_Toolbars_Dock_Area_Right";
            this._DataPrimitivesView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 484);
            this._DataPrimitivesView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _DataPrimitivesView_Toolbars_Dock_Area_Top
            // 
            this._DataPrimitivesView_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._DataPrimitivesView_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._DataPrimitivesView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._DataPrimitivesView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._DataPrimitivesView_Toolbars_Dock_Area_Top.Name = "_DataPrimitivesView_Toolbars_Dock_Area_Top";
            this._DataPrimitivesView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(955, 0);
            this._DataPrimitivesView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _DataPrimitivesView_Toolbars_Dock_Area_Bottom
            // 
            this._DataPrimitivesView_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._DataPrimitivesView_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._DataPrimitivesView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._DataPrimitivesView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 484);
            this._DataPrimitivesView_Toolbars_Dock_Area_Bottom.Name = "_DataPrimitivesView_Toolbars_Dock_Area_Bottom";
            this._DataPrimitivesView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(955, 0);
            this._DataPrimitivesView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // DataPrimitivesView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(955, 484);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._DataPrimitivesView_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._DataPrimitivesView_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._DataPrimitivesView_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._DataPrimitivesView_Toolbars_Dock_Area_Top);
            this.Name = "DataPrimitivesView";
            this.Text = "Анализатор шаблонов строковых выражений";
            this.ksPanel1.ResumeLayout(false);
            this.ultraPanel2.ResumeLayout(false);
            this.ultraPanel2.PerformLayout();
            this.ultraPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kstbExpr)).EndInit();
            this.ultraPanel1.ResumeLayout(false);
            this.ultraPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
