/*
 * Shows a list of documents in a grid and turns grid gestures into document-open and toolbar
 * actions. Draw reads the DocumentListOutcomeInfo held in OutcomeInfo, wires grid and context-menu
 * handlers, sets the title, binds and paints the grid, and may switch on tree mode; ShowView then
 * applies a selection condition from the view state and clears the m_onDraw flag that Draw set.
 * Enter or a double-click goes through OpenDocument, which first fills ActiveLink and CheckedLinks
 * on OutcomeInfo in OnBeforeToolClick and then raises DocumentOpen. IsEnabledTool decides, from
 * row count and tool state bits, which toolbar tools stay enabled, and OnFormClosed removes the
 * handlers Draw added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;

using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Tree;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Views;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Identifiers;

using Allabex.Meta.Views.ViewStates;
using Allabex.Meta.Views;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Objects;
using DocumentListOutcome = Allabex.Core.DomainObjects.DocumentListOutcome;

namespace Allabex.Meta.MonoViews.UI
{
    public partial class DocumentListView : BaseDocumentView, IDocumentListView
    {
        /// <summary>
        /// Configured and attached to the grid in Draw, filled from the toolbar menu model when
        /// IsEnabledTool gets a null node, and disposed in OnFormClosed.
        /// </summary>
        private readonly ContextMenuView<LeafBase> m_СontextMenuView = new ContextMenuView<LeafBase>();

        private static Dictionary<string, Image> m_images = null;

        /// <summary>
        /// Holds a selection condition taken out of the view state when SelectRow found no matching
        /// row; once it holds a value, SelectRow no longer requests a reload.
        /// </summary>
        private string m_selectionCondition;

        /// <summary>
        /// True from the end of Draw until the following ShowView finishes, so SelectRow does not
        /// request a reload during the first show after drawing.
        /// </summary>
        private bool m_onDraw;

        /// <summary>
        /// Ключ данных профиля, по которым будет формироваться древовидная стукрутра документов
        /// </summary>
        protected string MainTreeProfileKey { get; set; }

        /// <summary>
        /// Controls the MARK_AS_READ tools in IsEnabledTool: with an empty m_newDocumentLinks those
        /// tools are disabled.
        /// </summary>
        protected bool NewDocumentsExists => m_newDocumentLinks.Count != 0;

        //Коллекция связей новых документов
        private readonly List<int> m_newDocumentLinks = new List<int>();

        #region Properties

        /// <summary>
        /// Gives derived views access to the document grid.
        /// </summary>
        protected KSDetailizedGrid Grid => ksdgDocList;

        /// <summary>
        /// Cast fails if OutcomeInfo is not a DocumentListOutcomeInfo; used to read link values
        /// from grid rows in OnBeforeToolClick.
        /// </summary>
        private string CloseCode => ((DocumentListOutcomeInfo)OutcomeInfo).CloseCode;

        #endregion

        /// <summary>
        /// InitializeComponent runs first so the designer controls exist before anything else
        /// touches the view.
        /// </summary>
        public DocumentListView() : base()
        {
            InitializeComponent();

            Icon = Core.ResourceProvider.ResourceProvider.LoadIconFromImage("copy");
        }

        #region eventhandlers
        public event ViewEventHandler<IDocumentListView, ViewEventArgs> DocumentOpen;

        public event ViewEventHandler<IDocumentTreeView, ViewEventArgs2> OnTreeNodeClick;

        /// <summary>
        /// Событие изменения данных для группового итога
        /// </summary>
        public event Core.Views.Events.ViewEventHandler<IBaseView, SummarySettingsEventArgs> SummarySettingsChanged;
        #endregion

        #region IView Members
        public override ToolbarsManager ToolbarsManager => ultraToolbarsManager;

        public override MonoStatusBar StatusBar => ultraStatusBar;

        /// <summary>
        /// Expects OutcomeInfo to be a DocumentListOutcomeInfo whose DocumentSchema is a
        /// DocumentSchemaOutcome2; both casts throw otherwise.
        /// </summary>
        public override void Draw(IViewState viewState)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            DocumentListOutcomeInfo listOutcomeInfo = (DocumentListOutcomeInfo)OutcomeInfo;
            ksdgDocList.IsColorable = true;
            ksdgDocList.AllowDrop = true;
            // These grid and context-menu subscriptions are removed in OnFormClosed.
            ksdgDocList.MonoGrid.DoubleClickRow += OnDoubleClickRow;
            ksdgDocList.MonoGrid.AfterRowActivate += OnAfterRowActivate;
            ksdgDocList.MonoGrid.KeyPress += OnKeyPress;
            m_СontextMenuView.Configure(null);
            ksdgDocList.ContextMenuStrip = m_СontextMenuView.ContextMenuComponent;
            m_СontextMenuView.CallItemClicked += OnCallItemClicked;

            // The title comes from a DocumentListViewState with a non-empty Title; in every other
            // case the schema title is used.
            Text = viewState is DocumentListViewState && !String.IsNullOrEmpty(((DocumentListViewState)viewState).Title)
                ? ((DocumentListViewState)viewState).Title : listOutcomeInfo.DocumentSchema.Title;

            // Built from Caption, which the designer sets, and not from the Text computed above.
            MainTreeProfileKey = "DICTIONARY_TREE" + this.Caption;

            if (OutcomeInfo.DataSource != null)
            {
                // With a data source named "Main" and title "Orders", the text becomes "[Main]
                // Orders".
                Text = String.Format("[{0}] {1}", OutcomeInfo.DataSource.Name, Text);
            }

            // A server load error is shown and logged, but drawing goes on with whatever rows the
            // outcome holds.
            if (listOutcomeInfo.LoadServerListError != null)
            {
                Core.Utils.ErrorHelper.ShowAndLogError("Произошла ошибка при загрузке документов с сервера.\nВозможна работа только с локальными документами.", listOutcomeInfo.LoadServerListError);
            }

            try
            {
                // Grid setup order: general configuration, data binding, then column properties
                // (which need the bound columns), schema-driven column settings that may override
                // them, and painting last.
                Core.MonoViews.Utils.GridUtils.Configure(ksdgDocList.MonoGrid);
                Dictionary<string, Allabex.Core.Collections.SerializableDictionary<string, string>> attributes =
                 ControlSchema2.GetAttributes(((DocumentSchemaOutcome2)listOutcomeInfo.DocumentSchema).ControlSchemas, null, true);

                ksdgDocList.DataBind(listOutcomeInfo.Outcome.ToDataTable(), listOutcomeInfo.Outcome.DataSchema, 
                    listOutcomeInfo.DocumentSettings.DocumentAttributes, attributes);
                SetColumnProperties(ksdgDocList.MonoGrid);

                Meta.MonoViews.Utils.GridUtils.SetColumnsPropertiesBySchema(ksdgDocList.MonoGrid, (DocumentSchemaOutcome2)listOutcomeInfo.DocumentSchema);

                PaintGrid();
            }
            finally
            {
            }

            // Hook for derived views, called after the grid is bound and painted but before tree
            // mode and base drawing.
            BeforeDraw();

            // A positive RestrictedRowCount means the result was cut to that many rows; the
            // warning shows that number.
            if (listOutcomeInfo.Outcome.RestrictedRowCount > 0)
                Core.Utils.ChooseBox.Show("Объем запрошенных данных превышает допустимый." + Environment.NewLine +
                String.Format("Максимальное количество отображаемых записей ограничено администратором комплекса до {0}.", listOutcomeInfo.Outcome.RestrictedRowCount) + Environment.NewLine + " " + Environment.NewLine
                + "Необходимо уточнить условия поиска, уменьшить расчетный период или воспользоваться фильтром.", "Внимание", Core.Utils.ChooseIcons.Warning);

            // Tree mode is turned on only by a DocumentListViewState with TreeModeEnabled;
            // checkboxes are built unless NoCheckboxes is set.
            if (viewState is DocumentListViewState && ((DocumentListViewState)viewState).TreeModeEnabled)
            {
                listOutcomeInfo.NoCheckboxes = ((DocumentListViewState)viewState).NoCheckboxes;
                BuildUltraTree(!((DocumentListViewState)viewState).NoCheckboxes);

                // IsInTreeMode is only set to true here, never reset to false, so a previous value
                // stays when TreeModeDefault is off.
                if (((DocumentListViewState)viewState).TreeModeDefault)
                {
                    listOutcomeInfo.IsInTreeMode = true;
                }
                listOutcomeInfo.TreeModeEnabled = true;
            }

            // Set before base.Draw so the ShowView that follows treats its selection pass as part
            // of drawing.
            m_onDraw = true;

            base.Draw(viewState);

            Debug.WriteLine("Отрисовка списка документов: " + stopwatch.ElapsedMilliseconds +" мс");
        }

        /// <summary>
        /// The clicked menu leaf carries a ToolBase in its Tag; the tool with the same key in
        /// ToolbarsManager supplies the navigation node that is then fired as a toolbar click.
        /// </summary>
        void OnCallItemClicked(object sender, ViewEventArgs<LeafBase> e)
        {
            LeafBase leaf = e.Data;
            if (leaf == null || leaf.Tag == null) return;
            ToolBase tool = (ToolBase)leaf.Tag;
            INode<INavigationItem> node = ToolbarsManager.Tools[tool.Key].Tag as INode<INavigationItem>;
            if (node == null) return;
            ToolbarNode nodeValue = node.Data as ToolbarNode;
            // Popup menu tools fire nothing here.
            if (!(tool is PopupMenuTool))
                ToolbarView.FireToolClick(nodeValue, false);
        }

        /// <summary>
        /// Выделение строки
        /// </summary>
        /// <param name="viewState"></param>
        protected virtual void SelectRow(DocumentListViewState viewState, MonoGridRow ultraRow)
        {
            // Does nothing for a null view state or an empty condition; the condition uses
            // DataTable.Select filter syntax against a fresh table from the outcome.
            if (viewState != null && !String.IsNullOrEmpty(viewState.SelectionCondition))
            {
                try
                {
                    DataRow[] rows = ((DocumentListOutcome)((DocumentListOutcomeInfo)OutcomeInfo).Outcome).ToDataTable().Select(viewState.SelectionCondition);
                    if (rows.Length > 0)
                    {
                        int index = rows[0].Table.Rows.IndexOf(rows[0]);
                    }
                    else if (!m_onDraw && String.IsNullOrEmpty(m_selectionCondition))
                    {
                        m_selectionCondition = viewState.SelectionCondition;
                        viewState.SelectionCondition = null;
                        FireViewEvent(new ReloadingViewEventArgs(OutcomeInfo, null, viewState, null, null));
                    }
                }
                catch (Exception ex)
                {
                    // A bad filter expression is logged only; the user sees no message.
                    Core.Utils.ErrorHelper.LogError("Определение строки для выделения по условию", ex);
                }
            }
        }

        /// <summary>
        /// ОБРАБОТКА ИЗВНЕ
        /// </summary>
        /// <param name="viewState"></param>
        public override void ShowView(IViewState viewState)
        {
            base.ShowView(viewState);

            // Runs after base.ShowView, while m_onDraw still tells whether Draw just ran.
            SelectRow(viewState as DocumentListViewState, null);

            // Cleared here so later SelectRow calls may request a reload.
            m_onDraw = false;
        }

        public void BuildUltraTree(bool check)
        {
        }

        /// <summary>
        /// The tree node key is the item's NodeId, its text the item's Name, and its Tag keeps the
        /// source node so handlers can get back to the item.
        /// </summary>
        protected virtual MonoTreeNode CreateUltraTreeNode(INode<INavigationItem> item)
        {
            MonoTreeNode node = new MonoTreeNode(item.Data.NodeId, item.Data.Name);
            node.Tag = item;
            return node;
        }

        protected virtual void SetColumnProperties(MonoGridControl ultraGrid)
        {            
            // Virtual so derived views can change column setup; called from both Draw and
            // RefreshView.
            Core.MonoViews.Utils.GridUtils.SetColumnProperties(ultraGrid, false, true);
        }

        protected virtual void BeforeDraw()
        {

        }

        /// <summary>
        /// Repeats Draw's column, schema and paint steps after the base refresh, in the same order.
        /// </summary>
        public override void RefreshView(IViewState viewState)
        {
            base.RefreshView(viewState);

            SetColumnProperties(ksdgDocList.MonoGrid);
            Meta.MonoViews.Utils.GridUtils.SetColumnsPropertiesBySchema(ksdgDocList.MonoGrid, (DocumentSchemaOutcome2)((DocumentListOutcomeInfo)OutcomeInfo).DocumentSchema);
            PaintGrid();
        }

        /// <summary>
        /// The grid saves its own profile after the base profile.
        /// </summary>
        protected override void SaveProfile()
        {
            base.SaveProfile();

            ksdgDocList.SaveProfile();
        }

        /// <summary>
        /// Default painting driven by the CloseCode from DocumentSettings; it is also called by
        /// UpdateView, which therefore replaces colors set by the overload below.
        /// </summary>
        private void PaintGrid()
        {
            Core.MonoViews.Utils.GridUtils.PaintGrid(ksdgDocList.MonoGrid, ((DocumentOutcomeInfo)((DocumentListOutcomeInfo)OutcomeInfo)).DocumentSettings.CloseCode);
        }

        private Color m_paintColor;
        private Predicate<DataRow> m_paintRowPredicate;

        /// <summary>
        /// Окраска строк грида
        /// </summary>
        /// <param name="rowPredicate">По условию</param>
        /// <param name="color">В какой цвет красить</param>
        /// <param name="defaultPaint">Красить в цвета по умолчанию</param>
        public void PaintGrid(Predicate<DataRow> rowPredicate, Int32 color, Boolean defaultPaint)
        {
            // With defaultPaint the predicate and color are ignored and the default painting runs.
            if (defaultPaint)
            {
                PaintGrid();
            }
            else
            {
                // The int is a 32-bit ARGB value: 0xFFFF0000 (-65536 as an int) gives opaque red.
                Color newColor = Color.FromArgb(color);
                m_paintColor = newColor;
                m_paintRowPredicate = rowPredicate;

                // Only rows whose data row matches the predicate are recolored; the others keep
                // their current background.
                foreach(MonoGridRow row in ksdgDocList.MonoGrid.Rows)
                {
                    if (rowPredicate(Core.MonoViews.Utils.GridUtils.GetDataRow(row)))
                    {
                        row.BgColor = newColor;
                    }
                }

            }
        }



        public Dictionary<string, String> GetGridSettings()
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            return settings;
        }
        #endregion

        #region IDocumentListView Members
        public void ShowFilter(Boolean show)
        {
        }

        public void OpenSummator()
        {
        }

        public void OpenSummarySettings()
        {
        }
        #endregion

        #region IDocumentListView Группового итога
        public void ShowSummary(DataTable summary, string bandKey)
        {
        }

        public void ShowSummary(DataTable summary)
        {
        }
        #endregion

        #region IToolbarHostView
        /// <summary>
        /// In the designer the method returns before toolbar masking, so IsEnabledTool never runs
        /// against design-time data.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }

            //Установка тулбаров и кнопок разрешенных текущему пользователю
            SetToolbarAccessMask();
            
        }

        /// <summary>
        /// IsEnabledTool is passed as the callback that decides each tool's access.
        /// </summary>
        private void SetToolbarAccessMask()
        {
            Core.MonoViews.Utils.ToolbarUtils.UseAccessMask(ToolbarsManager, IsEnabledTool);
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Detaches the handlers attached in Draw, then disposes the context menu view.
        /// </summary>
        protected override void OnFormClosed(MonoFormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            
            ksdgDocList.MonoGrid.DoubleClickRow -= OnDoubleClickRow;
            ksdgDocList.MonoGrid.AfterRowActivate -= OnAfterRowActivate;
            ksdgDocList.MonoGrid.KeyPress -= OnKeyPress;

            

            m_СontextMenuView.CallItemClicked -= OnCallItemClicked;
            m_СontextMenuView.Dispose();
        }

        private void OnAfterRowActivate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// True only when the grid is bound to a DataTable with a DIS_EDIT column.
        /// </summary>
        private Boolean HasDisableColumn(MonoGridControl grid)
        {
            return grid != null && grid.DataSource is DataTable && ((DataTable)grid.DataSource).Columns.Contains("DIS_EDIT");
        }

        private Boolean IsDisabledRowEdit(MonoGridRow row)
        {
            return false;
        }
        #endregion

        #region eventhandlers

        /// <summary>
        /// Only character code 13, carriage return from the Enter key, opens the document.
        /// </summary>
        private void OnKeyPress(object sender, MonoKeyPressEventArgs e)
        {
            if (e.KeyChar != 13)
            {
                return;
            }

            OpenDocument((MonoGridControl)sender);
        }

        private void OnDoubleClickRow(object sender, MonoDoubleClickRowEventArgs e)
        {
            OpenDocument((MonoGridControl)sender);
        }


        void UltraTree_DoubleClick(object sender, EventArgs e)
        {
            OpenDocument(ksdgDocList.MonoGrid);
        }

        /// <summary>
        /// Only an active data row opens a document; group and header rows are skipped.
        /// </summary>
        protected virtual void OpenDocument(Core.MonoControls.Grid.MonoGridControl grid)
        {
            if (IsDisabledRowEdit(grid.ActiveRow))
            {
                return;
            }

            if (grid.ActiveRow != null && grid.ActiveRow.IsDataRow)
            {
                // Runs before the event so ActiveLink and CheckedLinks on OutcomeInfo reflect the
                // grid at the moment of opening.
                OnBeforeToolClick();

                if (DocumentOpen != null)
                {
                    DocumentOpen(this, new SelectingViewEventArgs(OutcomeInfo, null, null));
                }
            }
        }
        #endregion

        /// <summary>
        /// Stores on the shared outcome the link of the active row and the links of checked rows,
        /// both read through the close code and its unique variant.
        /// </summary>
        protected override void OnBeforeToolClick()
        {
            base.OnBeforeToolClick();
            DocumentListOutcomeInfo listOutcome = (DocumentListOutcomeInfo)OutcomeInfo;
            string uniqueCloseCode = listOutcome.DocumentSettings.CloseCodeUnique;
            //идентификатор активного документа

            listOutcome.ActiveLink = DocumentGridExtender.GetActiveDocumentLink(ksdgDocList.MonoGrid, CloseCode, uniqueCloseCode);
            //перечень идентификаторов отмеченных галочкой документов, вместе с идентификтаором активного документа
            listOutcome.CheckedLinks = DocumentGridExtender.GetCheckedDocumentLinks(ksdgDocList.MonoGrid, CloseCode, uniqueCloseCode, false);
        }
        /// <summary>
        /// Reads the named field from the grid's active row.
        /// </summary>
        public string GetActiveCellValue(String fieldName)
        {
            return Core.MonoViews.Utils.GridUtils.GetActiveCellValue(ksdgDocList.MonoGrid, fieldName);
        }


        /// <summary>
        /// Repaints with default colors and rebuilds the tree when tree mode is enabled, keeping
        /// the checkbox choice stored in NoCheckboxes.
        /// </summary>
        public void UpdateView()
        {
            PaintGrid();

            DocumentListOutcomeInfo documentListOutcomeInfo = (DocumentListOutcomeInfo)OutcomeInfo;
            if (documentListOutcomeInfo.TreeModeEnabled)
            {
                BuildUltraTree(!documentListOutcomeInfo.NoCheckboxes);
            }

        }

        public void SwitchMode()
        {
            // Only a list whose tree mode is enabled switches; the tree is rebuilt as UpdateView does.
            DocumentListOutcomeInfo documentListOutcomeInfo = (DocumentListOutcomeInfo)OutcomeInfo;
            if (!documentListOutcomeInfo.TreeModeEnabled)
                return;
            documentListOutcomeInfo.IsInTreeMode = !documentListOutcomeInfo.IsInTreeMode;
            UpdateView();
        }

        /// <summary>
        /// The link goes into the filter without quotes: with close code DOC_ID and link 42 the
        /// filter is "DOC_ID = 42". With no match the active row stays as it was.
        /// </summary>
        public void ActivateRow(String link)
        {
            DataRow[] rows =
                ((DocumentListOutcome)((DocumentListOutcomeInfo)OutcomeInfo).Outcome).ToDataTable().Select(String.Format("{0} = {1}",
                    ((DocumentListOutcomeInfo)OutcomeInfo).DocumentSettings.CloseCode, link));
            if (rows.Length > 0)
            {
                string closeCode = ((DocumentListOutcomeInfo)OutcomeInfo).DocumentSettings.CloseCode;

                // The grid row is found by its close code value, so the match holds whatever the
                // grid sorting or grouping.
                foreach (MonoGridRow row in ksdgDocList.MonoGrid.Rows)
                {
                    DataRow dataRow = row.IsDataRow ? Core.MonoViews.Utils.GridUtils.GetDataRow(row) : null;
                    if (dataRow != null && object.Equals(dataRow[closeCode], rows[0][closeCode]))
                    {
                        ksdgDocList.MonoGrid.ActiveRow = row;
                        break;
                    }
                }
            }


        }

        public override int GetActiveRowIndex()
        {
            return ksdgDocList.MonoGrid.ActiveRow != null && ksdgDocList.MonoGrid.ActiveRow.IsDataRow ? 0 : 0;
        }

        /// <summary>
        /// A null node means the whole toolbar is being processed: the context menu is rebuilt from
        /// the toolbar menu model and false is returned.
        /// </summary>
        public override Boolean IsEnabledTool(INode<INavigationItem> node)
        {
            if (node == null)
            {
                if (ToolbarView != null)
                {
                    m_СontextMenuView.Build(ToolbarView.GetMenuModel(), null);
                }

                return false;
            }

            // Without outcome data every tool is enabled.
            if (OutcomeInfo == null || OutcomeInfo.Outcome == null)
                return true;

            int rows = ((DocumentListOutcome)((DocumentListOutcomeInfo)OutcomeInfo).Outcome).ToDataTable().Rows.Count;

            // Tools without a code are disabled, as are MARK_AS_READ tools when no new documents
            // are listed.
            if (node.Data.Code == null || (node.Data.Code.Contains("MARK_AS_READ") && NewDocumentsExists == false))
                return false;

            // State bit 1 disables a tool on an empty list and bit 4 on a list of exactly one row.
            // With State 5: disabled at 0 and 1 rows; with State 4: enabled at 0 rows, disabled at
            // 1; any state is enabled at 2 or more rows.
            return !(rows == 0 && (((ToolbarNode)node.Data).State & 1) == 1 || rows == 1 && (((ToolbarNode)node.Data).State & 4) == 4);
        }

        #region метки новых документов
        public List<int> CorrectListOfLinks(List<int> links)
        {
            return null;
        }

        public void MarkDocumentsAsRead(List<int> links)
        {
        }

        public void MarkDocumentsAsNew(List<int> links)
        {
        }

        public void MarkAllAsRead()
        {
        }

        public void MarkAllAsNew()
        {
        }
        #endregion

        #region IActiveDataTable Members
        /// <summary>
        /// возвр. активные для функции данные
        /// </summary>
        public DataTable GetActiveTable()
        {
            // Expects the grid's DataSource to be a DataTable with a CHECKED column.
            DataView dv = new DataView((DataTable)ksdgDocList.MonoGrid.DataSource);
            dv.RowFilter = String.Format("{0}=1", "CHECKED");
            // Returns a copy of the checked rows if any are checked; otherwise the filter is
            // removed and a copy of all rows is returned.
            if (dv.Count > 0)
                return dv.ToTable();
            else
            {
                dv.RowFilter = "";
                return dv.ToTable();
            }
        }

        #endregion

        #region IConvertibleToExcel Members

        public GridState BeforeConvertToExcel()
        {
            GridState state = new GridState();
            return state;
        }

        public void ConvertToExcel(GridState state, String path)
        {
            // The schema title is passed with the grid, state and path to the export.
            DocumentGridExtender.ConvertToExcel(ksdgDocList.MonoGrid, state, ((DocumentListOutcomeInfo)OutcomeInfo).DocumentSchema.Title, path);
        }

        public void AfterConvertToExcel(GridState state)
        {

        }
        #endregion

        #region IСheckedActiveGridData
        public List<string[]> GetProperty(out DataSet ds)
        {
            // Delegates to DocumentGridExtender, which also fills the out data set.
            List<string[]> par = DocumentGridExtender.GetProperty(ksdgDocList.MonoGrid, out ds);
            return par;
        }
        #endregion

        #region IMonitorObjectsMethods

        public void CheckGrid(CheckingMode mode)
        {
        }
        #endregion
    }
}
