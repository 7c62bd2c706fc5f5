/*
 * Edits one dispense variant in two tabs. The first tab holds a measures grid over
 * dispense_measure, a tree of sums, and a formula editor bound to dispense_sum.expr; the second
 * tab holds dictionary-backed type fields and a forbid checkbox. OnHandleCreated binds the data
 * and wires the handlers, and OnLoad then builds the tree and the formula picker. Activating a
 * tree node moves the formula editor's binding to that sum's row. Check and toolbar actions on the
 * tree are not applied here; they go out through the TreeNodeChecked and ToolbarToolClick events
 * with the node and its new value or direction.
 */
using System;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.MonoViews.Utils;
using Allabex.Budget.Views;
using Allabex.Core.Cryptography;
using Allabex.Core.ResourceProvider;
using Allabex.Meta.MonoViews;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.TabControl;
using Allabex.Meta.MonoViews.Utils;
using Allabex.Meta.SchemaObjects;
using System.Data;
using Allabex.Core.Tree;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Logging;
using Allabex.Budget.Views.Objects;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.UI;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Budget.DomainObjects.Hierarchies;
using Allabex.Budget.DomainObjects;
using Allabex.Core.Tree.Hierarchies;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Binding;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Misc;
using System.Linq;

namespace Allabex.Budget.MonoViews.UI
{
    /// <summary>
    /// Класс представления варианта распределения
    /// </summary>
    public partial class DispenseVariantView : Allabex.Meta.MonoViews.UI.DocumentTreeView, IDocumentsDispenseVariantView
    {
        #region Declaration

        #region Таблицы
        /// <summary>
        /// Таблица переменных
        /// </summary>
        private const string DISPENSE_VAR = "dispense_var";
        /// <summary>
        /// Таблица показателей
        /// </summary>
        private const string DISPENSE_MEASURE = "dispense_measure";
        /// <summary>
        /// Таблица сумм
        /// </summary>
        private const string DISPENSE_SUM = "dispense_sum";
        #endregion

        /// <summary>
        /// Set to true only by PrepareComboBox, which runs when the sums table has an expr_link
        /// column. While it is true, activating a node also syncs the combo and the formula text
        /// box with that row's expr_link.
        /// </summary>
        private bool m_newFormula;

        /// <summary>
        /// Событие нажатия на кнопку тулбара
        /// </summary>
        public event ViewEventHandler<IDocumentTreeView, ViewEventArgs2> ToolbarToolClick;
        /// <summary>
        /// Событие изменения состояния узла дерева
        /// </summary>
        public event ViewEventHandler<IDocumentTreeView, ViewEventArgs2> TreeNodeChecked;

        /// <summary>
        /// Supplies auto-completion to uteFormula, using the rows built by GetAutoCompleteData.
        /// </summary>
        private AutoCompleteManager m_autoCompleteManager = new AutoCompleteManager();
        /// <summary>
        /// Context menu built from the outcome's MenuTree and attached to uteFormula in
        /// OnHandleCreated.
        /// </summary>
        private readonly ContextMenuViewAccState m_ContextMenuViewExp = new ContextMenuViewAccState();

        #endregion

        #region Конструктор
        /// <summary>
        /// Конструктор
        /// </summary>
        public DispenseVariantView()
        {
            InitializeComponent();
        }
        #endregion

        #region Свойства
        /// <summary>
        /// Дерево объектов документа
        /// </summary>
        public override MonoTree MainTree
        {
            // Overrides MainTree with the sums tree, so base-class code that uses MainTree acts on
            // SumsTree.
            get { return this.SumsTree; }
        }
        /// <summary>
        /// Тулбар
        /// </summary>
        public override ToolbarsManager ToolbarsManager
        {
            // Returns the view-level toolbar manager, not utmTreeToolbarsManager, which carries
            // the tree's up and down buttons.
            get { return ultraToolbarsManager; }
        }
        #endregion

        #region Инициализация
        /// <summary>
		/// Событие, возникающее при создании дескриптора окна.
		/// </summary>
		/// <param name="e"></param>
        protected override void OnHandleCreated(EventArgs e)
		{
            base.OnHandleCreated(e);

            this.Icon = ResourceProvider.LoadIconFromImage("split");
			this.Name = "DocumentsDispenseVariant";
            SetCaption("Вариант распределения");

            this.MainTreeProfileKey = "SUMS_TREE";
            // Binding comes before the grid setup below, because the column keys and the rows that
            // PrepareGrid walks come from the dispense_measure table bound here.
            BindControls();

            // Показатели
            this.ksGridMeasure.ProfileKey = DISPENSE_MEASURE;//новая таблица - своя структура таблицы - свой ключ профиля грида
            // The keys name, fixed, extra and used are expected among the dispense_measure
            // columns.
            this.ksGridMeasure.MonoGrid.Columns["name"].CellActivation = MonoActivation.ActivateOnly;
            this.ksGridMeasure.MonoGrid.Columns["fixed"].Style = MonoGridColumnStyle.CheckBox;
            this.ksGridMeasure.MonoGrid.Columns["extra"].Style = MonoGridColumnStyle.CheckBox;
            this.ksGridMeasure.MonoGrid.Columns["used"].Style = MonoGridColumnStyle.CheckBox;
            ksGridMeasure.MonoGrid.Columns["used"].Width = 10;
            // Runs after the checkbox styles are set and before CellChange is hooked, so the reset
            // it makes to the rows does not go through UltraGrid_CellChange.
            PrepareGrid();      
            ksGridMeasure.MonoGrid.CellChange += new Allabex.Core.MonoControls.Grid.MonoCellEventHandler(UltraGrid_CellChange);

            // Суммы
            TreeUtils.Configure(SumsTree, true);
            SumsTree.AfterCheck += new AfterNodeCheckEventHandler(sumsTree_AfterCheck);
            // Assumes OutcomeInfo is a DispenseVariantOutcomeInfo; its MenuTree supplies the items
            // of the formula editor's context menu.
            m_ContextMenuViewExp.Build(((DispenseVariantOutcomeInfo)OutcomeInfo).MenuTree, null);
            uteFormula.ContextMenuStrip = m_ContextMenuViewExp.ContextMenuComponent;

            m_ContextMenuViewExp.CallItemClicked += new ContextMenuViewEventHandler_ItemClicked<AccStateLeaf>(contextMenuViewUI_Exp_CallItemClicked);
            FormUtils.SetPlatformSpecificFont(this);

            ToolbarUtils.Configure(ultraToolbarsManager);
            // The keys match the two ButtonTools that the designer adds to the first and only
            // toolbar of utmTreeToolbarsManager.
            utmTreeToolbarsManager.Toolbars[0].Tools["btnUp"].Image = ResourceProvider.LoadImage("up");
            utmTreeToolbarsManager.Toolbars[0].Tools["btnDown"].Image = ResourceProvider.LoadImage("down");
            utmTreeToolbarsManager.ToolClick += new Allabex.Core.MonoControls.ToolBar.ToolClickEventHandler(utmTreeToolbarManager_ToolClick);
            ToolbarUtils.Configure(utmTreeToolbarsManager);

            SumsTree.DragDrop += new MonoDragEventHandler(this.SumsTree_DragDrop);

            // Only data sources at version V1302 or later get the sender-side fields and the
            // forbid checkbox bound; on older ones those controls stay unbound.
            if (ComplexVersions.IsGreaterOrEqual(ComplexVersions.Get(OutcomeInfo.DataSource), ComplexVersions.V1302))
            {
                // Ties tbCorr1Types to the corr1_types column through the DICTIONARY_CORR_TYPE
                // dictionary, with link and name as the value and text columns.
                PrepareSchemaAndBindControl("DICTIONARY_CORR_TYPE", "CORR_TYPE, NAME", "8.LINK, 8.NAME", tbCorr1Types, "corr1_types", "link", "name");
                PrepareSchemaAndBindControl("DICTIONARY_ACCOUNT_TYPE", "ACC_TYPE, NAME", "9.LINK, 9.NAME", tbAccount1Types, "account1_types", "link", "name");
                // Points ceForbidden at dispense_var.is_grid1_disabled; OutcomeInfo must be set on
                // the control before BindData.
                var schema = new ControlSchema2() { TableName = DISPENSE_VAR, ColumnName = "is_grid1_disabled", DocumentSchema = OutcomeInfo.DocumentSchema };
                // Привязки
                KSControlMixin.Initialize(ceForbidden, schema);
                ceForbidden.OutcomeInfo = OutcomeInfo;
                ceForbidden.BindData();
            }
            // The receiver-side fields below are bound for every version.
            PrepareSchemaAndBindControl("DICTIONARY_CORR_TYPE", "CORR_TYPE, NAME", "5.LINK, 5.NAME", tbCorr2Types, "corr2_types", "link", "name");
            PrepareSchemaAndBindControl("DICTIONARY_ACCOUNT_TYPE", "ACC_TYPE, NAME", "6.LINK, 6.NAME", tbAccount2Types, "account2_types", "link", "name");
            PrepareSchemaAndBindControl("DICTIONARY_ACCOUNT_SUMKIND", "LINK, SNAME", "7.LINK, 7.NAME", tbMoneyTypes, "account2_sumkinds", "link", "sname");

        }

        /// <summary>
        /// Признак изменения фиксированных и уточняемых данных в гриде показателей
        /// </summary>
        void UltraGrid_CellChange(object sender, Allabex.Core.MonoControls.Grid.MonoCellEventArgs e)
        {
            // The grid row index is used as the row position in dispense_measure, so the grid
            // order and the table order must match.
            int index = e.Cell.Row.Index;
            // Keeps fixed and extra mutually exclusive. For example, checking fixed on row 2
            // writes 0 to extra on row 2, and checking extra clears fixed the same way.
            if (e.Cell.Column.Key == "fixed")
            {
                if (e.Cell.Text == "1")
                {
                    OutcomeInfo.Outcome.SetValue(DISPENSE_MEASURE, "extra", index, 0);
                }
            }
            else if (e.Cell.Column.Key == "extra")
            {
                if (e.Cell.Text == "1")
                {
                    OutcomeInfo.Outcome.SetValue(DISPENSE_MEASURE, "fixed", index, 0);
                }
            }
            else if (e.Cell.Column.Key == "used")
            {
                // Unchecking used clears both fixed and extra, because an unused measure may have
                // neither flag. Checking used changes nothing else.
                if (e.Cell.Text == "1")
                {
                }
                else
                {
                    OutcomeInfo.Outcome.SetValue(DISPENSE_MEASURE, "fixed", index, 0);
                    OutcomeInfo.Outcome.SetValue(DISPENSE_MEASURE, "extra", index, 0);
                }
            }
        }

        /// <summary>
        /// Привязка данных
        /// </summary>
        private void BindControls()
        {
            // The bindings are cleared first because RefreshView calls this method again; without
            // the clear, a second Text binding would be added.
            this.uteName.DataBindings.Clear();
            this.uteName.DataBindings.Add("Text", new BindingSource { DataSource = OutcomeInfo.Outcome.Data }, string.Format("{0}.{1}", DISPENSE_VAR, "name"), false, MonoDataSourceUpdateMode.OnPropertyChanged);
            this.uteFormula.DataBindings.Clear();
            // The formula box shows whichever dispense_sum row its binding manager is positioned
            // on; SumsTree_AfterActivate moves that position.
            string columnName = string.Format("{0}.{1}", DISPENSE_SUM, "expr");
            this.uteFormula.DataBindings.Add("Text", new BindingSource { DataSource = OutcomeInfo.Outcome.Data }, columnName, false, MonoDataSourceUpdateMode.OnPropertyChanged);

            ksGridMeasure.DataBind(OutcomeInfo.Outcome.Data.Tables[DISPENSE_MEASURE]);
        }

        #endregion

        #region Действия с гридом

        /// <summary>
        /// Инициализации отображения текущей строки грида
        /// </summary>
        private void PrepareGrid()
        {
            // Applies the same rule as UltraGrid_CellChange to every row at load. A row whose used
            // value is not the text "1" gets fixed and extra set to 0.
            foreach (Allabex.Core.MonoControls.Grid.MonoGridRow row in ksGridMeasure.MonoGrid.Rows)
            {
                if (row.GetCellValue("used").ToString() == "1")
                {
                }
                else
                {
                    OutcomeInfo.Outcome.SetValue(DISPENSE_MEASURE, "fixed", row.Index, 0);
                    OutcomeInfo.Outcome.SetValue(DISPENSE_MEASURE, "extra", row.Index, 0);
                }
            }
            // Accepts the reset together with the loaded data, so clearing the flags is not left
            // as a pending edit.
            OutcomeInfo.AcceptChanges();
        }

        #endregion

        #region Обработка дерева

        /// <summary>
        /// Обработка события активации
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы</param>
        private void sumsTree_AfterCheck(object sender, NodeEventArgs e)
        {
            // The check state is spread through the node before the event checks, so the tree
            // updates even when no TreeNodeChecked handler is attached.
            TreeUtils.SetCheckStateAll(e.TreeNode);
            if (TreeNodeChecked == null || e.TreeNode == null)
            return;
            INode<INavigationItem> item = (INode<INavigationItem>)e.TreeNode.Tag;
            // Maps the node state to a stored value: Checked gives 1, Unchecked gives 0, and any
            // other state (partly checked) gives DBNull.
            object value = e.TreeNode.CheckedState == Allabex.Core.MonoControls.CheckState.Checked
                               ? (object)1
                               : (e.TreeNode.CheckedState == Allabex.Core.MonoControls.CheckState.Unchecked
                                      ? (object)0
                                      : DBNull.Value);

            TreeNodeChecked(this, new ViewEventArgs2("TOOLBAR", item, value));
        }

        #endregion

        #region Переопределенные методы
        /// <summary>
        /// Получает системное сообщение при загрузке view
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            BuildUltraTree(true);

            // Настройка comboEditor
            if (((DocumentTreeOutcome)((DocumentTreeOutcomeInfo)OutcomeInfo).Outcome).Data.Tables[2].Columns.IndexOf("expr_link") >= 0)
            {
                PrepareComboBox();
            }
            else
            {
                uceFormula.Visible=false;
            }

            // The key "name" finds the NAME column, because DataTable column lookup ignores case.
            m_autoCompleteManager.InitializeAutoComplete(uteFormula, GetAutoCompleteData(), "name");
        }

        /// <summary>
        /// Получение данных для автодополнения
        /// </summary>
        /// <returns></returns>
        private DataView GetAutoCompleteData()
        {
            DataTable dataTable = new DataTable("menu");
            dataTable.Columns.Add("NAME");
            dataTable.Columns.Add("FULL_NAME");
            // Reads table 3. Only rows with a non-empty HOTKEYTEXT are kept; that text goes into
            // NAME and FULL_NAME is copied as it is.
            foreach (DataRow dr in ((DocumentTreeOutcome)((DocumentTreeOutcomeInfo)OutcomeInfo).Outcome).Data.Tables[3].Rows)
            {
                if (!string.IsNullOrEmpty(dr["HOTKEYTEXT"].ToString()))
                {
                    //выбираем только те строки, которые нужно выводить в списке автозаполнения
                    dataTable.Rows.Add(new[] {dr["HOTKEYTEXT"], dr["FULL_NAME"]});
                }
            }
            return dataTable.DefaultView;
        }
        #endregion

        #region Combo
        /// <summary>
        /// Подготовка отображения выпадающего списка
        /// </summary>
        private void PrepareComboBox()
        {
            // ultraLabel2 is hidden because the combo takes its place at the same position in the
            // group box.
            m_newFormula = true;
            ultraLabel2.Visible = false;
            uceFormula.Items.Clear();
            // The first item has a null value and stands for "no linked formula";
            // SumsTree_AfterActivate selects it when expr_link is empty or 0.
            uceFormula.Items.Add(null, "Формула расчета");
            string linkSelf = string.Empty;
            string linkSelfName = string.Empty;
            //заполнение комбобокса
            foreach (DataRow dataRow in ((DocumentTreeOutcome)((DocumentTreeOutcomeInfo)OutcomeInfo).Outcome).Data.Tables[2].Rows)
            {
                // Rows with no link_self are left out of the list.
                if (Allabex.Core.Utils.Utils.IsNullOrEmpty(dataRow["link_self"].ToString())) continue;

                // The parent name is looked up only when link_self changes (compared without
                // case). For example, link_self 10, 10, 12 runs Select("link=10") once for the
                // first two rows and again for 12; a value that returns later is looked up again.
                if (string.Compare(linkSelf, dataRow["link_self"].ToString(), true)!=0)
                {
                    linkSelf = dataRow["link_self"].ToString();
                    DataRow[] dataRows = ((DocumentTreeOutcome)((DocumentTreeOutcomeInfo)OutcomeInfo).Outcome).Data.Tables[2].Select(string.Format("link={0}", linkSelf));
                    // If the parent is missing or not unique, the row is still added, with no
                    // parent name.
                    linkSelfName = dataRows.Length == 1 ? dataRows[0]["name"].ToString() : string.Empty;
                }
                // Each item's value is the row's link and its text is "ParentName:RowName".
                uceFormula.Items.Add(dataRow["link"], string.Format("{0}:{1}", linkSelfName, dataRow["name"]));
            }
        }

        void uceFormula_SelectionChanged(object sender, EventArgs e)
        {
            if (SumsTree.ActiveNode == null) return;
            string activeLink = ((NodeTree<INavigationItem>)SumsTree.ActiveNode.Tag).Data.Link;
            if (!string.IsNullOrEmpty(activeLink))
            {
                DataRow[] rows =
                    ((DocumentTreeOutcome)((DocumentTreeOutcomeInfo)OutcomeInfo).Outcome).Data.Tables[DISPENSE_SUM].Select("link=" + activeLink);
                if (rows.Length == 0) return;
            }
        }
        #endregion

        #region Обработка клика по панели кнопок сумм

        private void utmTreeToolbarManager_ToolClick(object sender, Allabex.Core.MonoControls.ToolBar.ToolClickEventArgs e)
		{
            // The key is lower-cased and then compared with "btnUp" ignoring case, so the last
            // argument is true for the up button and false for btnDown.
            string action = e.Tool.Key.ToLower();
			// Nothing is raised when no handler is attached or no node is active; the move itself
			// is left to the ToolbarToolClick handler.
			if (ToolbarToolClick == null || SumsTree.ActiveNode==null) 
                return;
            INode<INavigationItem> item = (INode<INavigationItem>)SumsTree.ActiveNode.Tag;
            ToolbarToolClick(this, new ViewEventArgs2("TOOLBAR",
                OutcomeInfo, item, Allabex.Core.MonoViews.Utils.TreeUtils.GetNodeId(SumsTree.ActiveNode), string.Compare(action, "btnUp", true) == 0));
		}

        #endregion

        
		/// <summary>
		/// Обработка события обновления представления
		/// </summary>
		/// <param name="viewState">Состояние представления для обновления</param>
        public override void RefreshView(IViewState viewState)
        {
			// Сохранение состояния грида при обновлении представления
            SaveProfile();
 
            // Steps run in this order: rebind the controls, rebuild the tree, reapply the
            // used/fixed/extra reset, refresh the base view, then accept changes.
            BindControls();
            BuildUltraTree(true);
            PrepareGrid();

            base.RefreshView(viewState);
            OutcomeInfo.AcceptChanges();
        }

        private void SumsTree_DragDrop(object sender, MonoDragEventArgs e)
        {
        }
        private void contextMenuViewUI_Exp_CallItemClicked(object sender, ViewEventArgs<AccStateLeaf> e)
        {
        }

        private void SumsTree_AfterActivate(object sender, NodeEventArgs e)
        {
            e.TreeNode.Selected = true;
            // Only nodes with a parent can have their formula edited; on a root node both editors
            // are disabled.
            uteFormula.Enabled = ((NodeTree<INavigationItem>)e.TreeNode.Tag).HasParent;
            uceFormula.Enabled = ((NodeTree<INavigationItem>)e.TreeNode.Tag).HasParent;
            string activeLink = ((NodeTree<INavigationItem>)e.TreeNode.Tag).Data.Link;
            if (!string.IsNullOrEmpty(activeLink))
            {
                DataRow[] rows =
                    ((DocumentTreeOutcome)((DocumentTreeOutcomeInfo)OutcomeInfo).Outcome).Data.Tables[DISPENSE_SUM].Select(string.Format("link={0}", activeLink));
                if (rows.Length == 0)
                {
                    Loggers.Main.Error("DocumentsDispenseVariantView: Ошибка в структуре данных.");
                    return;
                }
                int position = ((DocumentTreeOutcome)((DocumentTreeOutcomeInfo)OutcomeInfo).Outcome).Data.Tables[DISPENSE_SUM].Rows.IndexOf(
                                   rows[0]);
                MonoBinding binding = uteFormula.DataBindings[0];
                if (binding != null)
                {
                    // Moves the formula binding to the node's row, so uteFormula shows and writes
                    // that sum's expr. If there is no binding, the position is left unchanged.
                    binding.BindingManagerBase.Position = position;
                }
                if (m_newFormula)
                {
                    // An empty or zero expr_link means the formula is typed in by hand: the text
                    // box follows the parent rule and the placeholder item is selected.
                    if (Allabex.Core.Utils.Utils.IsNullOrEmpty(rows[0]["expr_link"]) || Convert.ToInt32(rows[0]["expr_link"]) == 0)
                    {
                        uteFormula.Enabled = ((NodeTree<INavigationItem>)e.TreeNode.Tag).HasParent;
                        uceFormula.SelectedItem = uceFormula.Items[0];
                    }
                    else
                    {
                        // A linked formula is not typed here. The text box is locked and the first
                        // combo item whose value equals expr_link (compared as text, ignoring
                        // case) is selected; if none matches, the selection stays as it was.
                        uteFormula.Enabled = false;
                        foreach (var item in uceFormula.Items.Cast<MonoValueListItem>().Where(item => item.DataValue != null && string.Compare(item.DataValue.ToString(), rows[0]["expr_link"].ToString(), true)==0))
                        {
                            uceFormula.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
        }

        
		#region Профиль

		/// <summary>
		/// Загружает профиль представления.
		/// </summary>
        protected override void LoadProfile()
		{
			// Загрузка общего профиля.
			base.LoadProfile();
		
			// Загрузка профиля показателей.
			ksGridMeasure.LoadProfile();
		}

		/// <summary>
		/// Сохраняет профиль представления.
		/// </summary>
        protected override void SaveProfile()
		{
			// Сохранение общего профиля.
			base.SaveProfile();

			// Сохранение профиля грида показателей.
			ksGridMeasure.SaveProfile();
		}

		#endregion

 
    }
}
