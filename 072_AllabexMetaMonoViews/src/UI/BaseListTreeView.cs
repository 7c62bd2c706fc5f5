/*
 * Shows documents as a tree built from the outcome data. After each rebuild it reactivates the
 * node the user had active, or else the node that was visible just above it. Activating a node
 * first stores that document in OutcomeInfo and then records its link and its upper neighbour's
 * link for the next rebuild. Event handlers added by SubscribeViewEvents are removed when the form
 * closes. Excel export runs in order: BeforeConvertToExcel flattens the tree into a one-column
 * table on a new grid, and ConvertToExcel and GetProperty then read that grid.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Allabex.Meta.DomainObjects;
using Mono.Addins;
using zvw = Allabex.Meta.Views.Objects;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.Views;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.Views;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.Tree;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.ReportGenerator;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;

using System.Data;
using System.Collections.Generic;


namespace Allabex.Meta.MonoViews.UI
{
	public class BaseListTreeView : DocumentTreeView
	{
	    /*
	     * Поля
	     */

	    private MonoGridControl m_ultraGrid;
	    /// <summary>
	    /// Link of the last activated node, set on activation and used by UpdateView to find the
	    /// same document after a rebuild.
	    /// </summary>
	    private string m_activeLink;
	    /// <summary>
	    /// Fallback link of the node visible just above the active one. It is only replaced when
	    /// such a node exists, so activating the first node keeps the older value.
	    /// </summary>
	    private string m_previousActiveLink;

	    #region SearchToolbar

	    private SearchToolbar ms;
	    protected SearchToolbar SearchToolbar
		    {
	        get { return ms;}
	        set { ms = value; }
		    }
		    #endregion

	    /*
	     * Свойства
	     */

	    public virtual ToolbarsManager UltraTreeToolbarsManager
	    {
		    // The base returns null, so OnLoad creates no search toolbar unless a subclass
		    // supplies a manager.
		    get { return null; }
	    }

	    /*
	     * Конструктор
	     */
	    public BaseListTreeView()
	    {
	    }
		 
		 public override void SetCaption(string caption)
	    {
	    	// The caption is assigned on the main thread through the synchronization context's
	    	// Send rather than directly on the calling thread.
	    	MainThreadSynchronizationContext.Send(new SendOrPostCallback(state => { Caption = caption; }), null);
	    }
		 

	    /*
	     *  Методы
	     */
	    #region SubscribeViewEvents

	    // подписывается на события дерева
	    virtual protected void SubscribeViewEvents()
	    {
			 MainTree.DoubleClick += MainTree_DoubleClick;
			 MainTree.NodeActivated+=MainTree_AfterActivate;
	    }

	    /// <summary>
	    /// Must remove exactly the handlers SubscribeViewEvents adds, or closed views keep reacting
	    /// to tree events.
	    /// </summary>
	    virtual protected void UnSubscribeViewEvents()
	    {
			 MainTree.DoubleClick -= MainTree_DoubleClick;
			 MainTree.NodeActivated-=MainTree_AfterActivate;
	    }

	    #endregion

	    #region BuildUltraTree

		public override void BuildUltraTree(bool check) // Подготовка данных для компонента, затем его inflate
		{
			// Updates are suspended during the rebuild and resumed in finally, so a failing build
			// does not leave the tree frozen.
			MainTree.BeginUpdate();
			try
			{
				// Old nodes are cleared first so the build does not add onto the previous tree.
				MainTree.Nodes.Clear();
				TreeBuilder.Build(MainTree, OutcomeInfo.TreeOutcome.Tree,
					false, check, MainTreeProfileKey, CreateUltraTreeNode);
			}
			finally
			{
				MainTree.EndUpdate();
			}

		    // If the build left an active node, it is also marked selected so the highlight
		    // matches the activation.
		    if (MainTree.ActiveNode != null)
		            MainTree.ActiveNode.Selected = true;
		}

	    #endregion
	    // Загрузка формы
	    protected override void OnLoad(EventArgs e)
	    {
		    base.OnLoad(e);

		    // In the designer the view stops here, without building the tree or a toolbar.
		    if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
			    return;

							// В mono не происходит задание шрифта в дизайнере. Подбираем...принудительно.
				this.SetPlatformSpecificFont();



				// Tree configuration happens before the first build.
				TreeUtils.Configure(MainTree, true);
			

				// Построение дерева
		    BuildUltraTree();
		
		    
		    // инициализация SearchToolbar
		    if (UltraTreeToolbarsManager!=null)
		    {
		        SearchToolbar = new SearchToolbar(this, UltraTreeToolbarsManager, MainTree, false);
		        SearchToolbar.Activate(false);
		    }
		
	    }

	    public override void RefreshView(IViewState viewState)
	    {
	        base.RefreshView(viewState);
	        // A refresh always ends with a full rebuild and reactivation through UpdateView.
	        UpdateView();
	    }

		protected virtual void BuildUltraTree()
		{ 
			BuildUltraTree(false);
		}
	    
	    public virtual void UpdateView()
	    {
	        // Links are read into locals before rebuilding. Example: if the active document is
	        // gone after the rebuild, the node above it is activated; if neither is found, no node
	        // is activated.
	        var link = m_activeLink;
	        var previousActiveLink = m_previousActiveLink;
	        
	        BuildUltraTree();

	        var node = TreeUtils.GetNodeByLink(MainTree, link) ??
	                    TreeUtils.GetNodeByLink(MainTree, previousActiveLink);

	        if (node != null)
	            TreeUtils.ActivateNode(MainTree, node);

	        

	    }

	    // Закрытие формы
	    override protected void OnFormViewClosing(object sender, MonoFormClosingEventArgs e)
	    {
	        UnSubscribeViewEvents();
	        
			base.OnFormViewClosing(sender, e);
	    }

		public override int GetActiveRowIndex ()
		{
			// Returns -1 when no node is active; otherwise the row index comes from the active
			// node's link.
			if (MainTree.ActiveNode == null)
					return -1;
			
			 // Each node's Tag is cast to INode<INavigationItem>, whose Data is an ITreeItem
			 // carrying the document link.
			 string link = ((ITreeItem)((INode<INavigationItem>)MainTree.ActiveNode.Tag).Data).Link;
			return OutcomeInfo.GetRowIndex(link);
		}


	    #region MainTree_AfterActivate

	    virtual protected void MainTree_AfterActivate(
		    Object sender,
		    MonoWinTree.NodeEventArgs e)
	    {
	        // With no active node, neither OutcomeInfo nor the tracked links change.
	        if(MainTree.ActiveNode == null)
	            return;

	        // Грузим данные в State для выбранного документа
	        OnBeforeToolClick();

	        m_activeLink = ((ITreeItem)((INode<INavigationItem>)MainTree.ActiveNode.Tag).Data).Link;

	        if (MainTree.ActiveNode.PrevVisibleNode != null)
	            m_previousActiveLink = ((ITreeItem)((INode<INavigationItem>)MainTree.ActiveNode.PrevVisibleNode.Tag).Data).Link;

	    }

			private void MainTree_DoubleClick (object sender, EventArgs e)
			{
			   OpenDocument ();
      }
			
	    #endregion

	    /// <summary>
	    /// Stores the active node's link as ActiveLink, passing it as both link arguments.
	    /// </summary>
	    protected override void OnBeforeToolClick()
	    {
	        base.OnBeforeToolClick();

	        if (MainTree.ActiveNode == null)
					  return;

	        // сохраняем информацию об активном документе
	        OutcomeInfo.ActiveLink = DocumentLink.GetDocumentLink(((ITreeItem)((INode<INavigationItem>)MainTree.ActiveNode.Tag).Data).Link,
	            ((ITreeItem)((INode<INavigationItem>)MainTree.ActiveNode.Tag).Data).Link, null);
	        // The checked set is replaced by a one-item list, so any earlier checked links are
	        // dropped.
	        OutcomeInfo.CheckedLinks = new List<DocumentLink>
	        {
	            OutcomeInfo.ActiveLink
	        };
	    }

	    #region OpenDocument

	    /// <summary>
	    /// Empty in the base class, so a double-click does nothing unless a subclass overrides
	    /// this.
	    /// </summary>
	    virtual protected void OpenDocument()
	    {

	    }

	    #endregion

	    #region Выгрузка в excel и обратно

	    public GridState BeforeConvertToExcel()
	    {
		    DataTable dt = new DataTable("Table");
		    dt.Columns.Add("NAME");


		    // Starting with an empty prefix marks the top level.
		    FillDataSource(dt, MainTree.Nodes, string.Empty);

		    // где originalValue-DocumentSchema.Field.originalValue, а newValue - Строка с русским названием колонки
		    var headerDictionary = new Dictionary<string, string>()
		    {			
			    {"CHECKED","M"},
			    {"NAME","Наименование"}
	    	};

		    // A new grid is built on each call and replaces the previous one; ConvertToExcel and
		    // GetProperty use whichever grid was built last.
		    m_ultraGrid = new KSCtrlGrid2().MonoGrid;
		    GridUtils.Configure(m_ultraGrid);
		    m_ultraGrid.DataSource = dt;
		    GridUtils.SetColumnPropertiesMultiBand(m_ultraGrid, false, true, headerDictionary);


		    return new GridState()
		    {
			    SourceTreeView = true,
			    CountRow = dt.Rows.Count
		    };
	    }

	    /// <summary>
	    /// Заполняет таблицу узлами дерева
	    /// </summary>
	    /// <param name="dt"></param>
	    /// <param name="nodes"></param>
	    /// <param name="space">пробелы для разделения родительской и дочерней нод</param>
	    private void FillDataSource(DataTable dt, MonoWinTree.MonoTreeNodesCollection nodes, string space)
	    {
		    // Indentation grows by nine spaces per depth level. Top-level rows get no prefix,
		    // their children get 18 spaces, and grandchildren get 27.
		    string newSpace = string.Format("         {0}", space);

		    foreach (MonoWinTree.MonoTreeNode node in nodes)
		    {
				DataRow row = dt.NewRow();
				row[0] = string.Format("{0}{1}", space == string.Empty ? "" : newSpace, node.Text);
				dt.Rows.Add(row);

				// Recursing right after each row places children directly under their parent,
				// depth first.
				FillDataSource(dt, node.Nodes, newSpace);
		    }
	    }

	    // Выгружаем в Excel
	    public void ConvertToExcel(GridState state, string path)
	    {
		    // The grid's Excel export receives the document schema title and the target path.
		    m_ultraGrid.ConvertToExcel(state, OutcomeInfo.DocumentSchema.Title, path);
	    }

	    // После выгрузки в Excel
	    public void AfterConvertToExcel(GridState state)
	    {
	    }

	    #endregion

	    #region Реализация заполнения Excel

	    // возвращает значения для выгрузки в excel
	    public System.Collections.Generic.List<string[]> GetProperty(out DataSet ds)
	    {
		    // Values come from the grid built by BeforeConvertToExcel.
		    List<string[]> values = m_ultraGrid.GetProperty(out ds);

		    return values;
	    }
	    #endregion
	}
}
