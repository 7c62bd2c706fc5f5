/*
 * Builds and wires the dynamic report-parameter panel and the editor for hierarchical selection
 * variants. Parameter controls are stacked downward through the shared m_topControl offset. Each
 * control is tagged with its ReportCommonControl so that hover and focus handlers can show its
 * note. CreateGroupHierarchicalSelection selects a ReportTree by name, applies permission rules to
 * a variant editor, and places a checkable tree below that editor. The tree's check, rename and
 * context-menu handlers change the NavigationItem stored on each node and pass every change to
 * AccumulateTreeChanges. The CreateNode and CreateParentNode helpers number new nodes with
 * decreasing negative links and keep each top-level node's Mark in step with its position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoViews.Extensions;
using Allabex.Core.MonoViews.KSControls;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoViews.Utils.TreeSource;
using Allabex.Core.Reflection;
using Allabex.Core.Tree;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Report;
using Allabex.Meta.Views.Events;
using Mono.Addins;

namespace Allabex.Meta.MonoViews.UI
{
	public partial class ReportEditView : BaseDocumentEditView, Meta.Views.IReportEditView
	{
		/// <summary>
		/// Установка аттрибутов элементов
		/// </summary>
		/// <param name="tbMask">Элемент</param>
		/// <param name="attributes">Аттрибуты</param>
		private void SetControlAttributes(MonoControl tbMask, Attr attributes)
		{
			// Each configured property is assigned to the control by reflection, looked up by its
			// name.
			foreach (prop p in attributes.Ctrl.Props)
			{
				// The "Type" entry is skipped and never assigned as a property.
				if (p.name == "Type")
				{
					continue;
				}
                ReflectionHelper.SetPropertyValue(tbMask, p.name, p.value);
			}
		}

		/// <summary>
		/// Календарь
		/// </summary>
		/// <param name="sender">Календарь</param>
		/// <param name="e">Параметры</param>
		private void calendar_Enter(object sender, System.EventArgs e)
		{
            SetNote(((MonoControl)sender).Tag);
		}
		
		/// <summary>
		/// Опции
		/// </summary>
		/// <param name="sender">Опции</param>
		/// <param name="e">Параметры</param>
		private void uos_ValueChanged(object sender, System.EventArgs e)
		{
			// The Tag holds the index that was checked last, so the handler can return to it.
			MonoOptionSet uos = (MonoOptionSet)sender;
			MonoValueListItem item = uos.CheckedItem;
			if (item != null)
			{
				// A gray item cannot be chosen, so the check goes back to the index stored before
				// this change.
				if (item.Appearance.ForeColor == Color.Gray)
				{
					uos.CheckedIndex = (int)uos.Tag;
				}
			}
            // The Tag is updated on every change, so the next rejected choice returns to this
            // index.
            uos.Tag = uos.CheckedIndex;
		}
		
		/// <summary>
		/// Выбор элемента в ComboBox
		/// </summary>
		/// <param name="sender">ComboBox</param>
		/// <param name="e">Параметры</param>
		private void PeriodClick(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Установка значений для календарей
		/// </summary>
		/// <param name="beginDate">Первое значение</param>
		/// <param name="endDate">Второе значение</param>
		private void SetCalendarValue(DateTime beginDate, DateTime endDate)
		{
			// Calendar values are set only when exactly two data items exist: index 0 gets the
			// begin date and index 1 the end date.
			if(m_listData.Count == 2)
			{
				m_listData[0].Value = beginDate;
				m_listData[1].Value = endDate;
			}
		}

		/// <summary>
		/// Проверка на то, что элемент нужно отображать
		/// </summary>
		/// <param name="rcc">ReportCommonControl</param>
		/// <returns>false - не отображать</returns>
		private bool ShowControl(ReportCommonControl rcc)
		{
			// In short form, saved controls are hidden, except date boxes, which stay visible.
			if(m_reportControls.ShortForm && rcc.Save && rcc.ControlType != "DATEBOX")
				return false;
			else
				return true;
		}

		/// <summary>
		/// Тултип
		/// </summary>
		/// <param name="sender">Элемент</param>
		/// <param name="e">Параметры</param>
		private void SetToolTip(object sender, EventArgs e)
		{
            ShowToolTip((MonoControl)sender, ((MonoControl)sender).Text);
		}
		
		/// <summary>
		/// Задание параметров для элемента
		/// </summary>
		/// <param name="ctrl">Тип элемента</param>
		/// <param name="width">Ширина</param>
		/// <param name="rcc">Элемент</param>
		private void InitializeControl(MonoControl ctrl, int width, ReportCommonControl rcc)
		{
			bool corect = true;
			//Проверка на имя и тип
			switch(rcc.ControlType)
			{
				case "CHECKBOX" :
					// A checkbox caption longer than 35 characters turns off the extra vertical
					// space that long names otherwise get.
					if(rcc.Name.Length > 35)
					{
						corect = false;
					}
					break;
			}
			// The length check and extra spacing happen in the overload; this one only decides
			// whether long names count.
			InitializeControl(ctrl, width, rcc.Name, rcc.Code, rcc.Enabled, corect);
		}

		/// <summary>
		/// Задание параметров для элемента
		/// </summary>
		/// <param name="ctrl">Тип элемента</param>
		/// <param name="width">Ширина</param>
		/// <param name="name">Наименование</param>
		/// <param name="code">Код</param>
		/// <param name="enabled">Доступность</param>
		/// <param name="corect">Проверять ли имя</param>
		private void InitializeControl(MonoControl ctrl, int width, string name, string code, bool enabled, bool corect)
		{
			ctrl.Text = name;
            // The font comes from the platform configuration section, so every generated control
            // uses it.
            ctrl.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
            ctrl.BackColor = Color.Transparent;
			// Each control sits 10 px below the previous one, and the shared offset moves to this
			// control's top. For example, an offset of 20 places the control at 30.
			ctrl.Top = m_topControl + 10;
            m_topControl = ctrl.Top;
            // A checked name longer than 37 characters adds another 10 px. With the offset at 30,
            // the next control then lands at 50 instead of 40.
            if (name.Length > 37 && corect)
            {
                m_topControl += 10;
            }
			ctrl.Left = 10;
			// A width of zero means automatic sizing. Any other value fixes the width.
			if(width != 0)
			{
                ctrl.AutoSize = false;
                ctrl.Width = width;
			}
			else
			{
				ctrl.AutoSize = true;
			}
			if(code != null)
			{
                // Labels get a "label" prefix, so a caption and its input control with the same
                // code do not share a name.
                if (ctrl is MonoLabel)
					ctrl.Name = "label" + code;
				else
					ctrl.Name = code;
			}
			ctrl.Enabled = enabled;
		}

		/// <summary>
		/// Добавление элемента на панель
		/// </summary>
		/// <param name="control">Элемент</param>
		private void AddControlToPanel(MonoControl control, ReportCommonControl rcc)
		{
			// The Tag carries the ReportCommonControl that the hover and focus handlers pass to
			// SetNote.
			control.Tag = rcc;
			m_listControls.Add(control);
            // Removing each handler before adding it keeps the subscription single when a control
            // is registered again.
            control.Enter -= control_Enter;
            control.Enter += control_Enter;
			control.MouseEnter -= control_MouseEnter;
            control.MouseEnter += control_MouseEnter;
		}

		/// <summary>
		/// Наведение на элемент мышки (Документация)
		/// </summary>
		/// <param name="sender">Элемент</param>
		/// <param name="e">Параметры</param>
		private void control_MouseEnter(object sender, EventArgs e)
		{
            SetNote(((MonoControl)sender).Tag);
		}

		/// <summary>
		/// Фокус на элемент (Документация)
		/// </summary>
		/// <param name="sender">Элемент</param>
		/// <param name="e">Параметры</param>
		private void control_Enter(object sender, EventArgs e)
		{
            SetNote(((MonoControl)sender).Tag);
		}

		/// <summary>
		/// Добавление тултипа к элементу
		/// </summary>
		/// <param name="control">Элемент</param>
		/// <param name="text">Текст</param>
		private void ShowToolTip(MonoControl control, string text)
		{
			MonoToolTipInfo ultraToolTipInfo = new MonoToolTipInfo
			                                         {
			                                         	ToolTipText = text
			                                         };
			ToolTipManager.SetUltraToolTip(control, ultraToolTipInfo);
		}

		/// <summary>
		/// Обработка чек боксов для выгрузки
		/// </summary>
		/// <param name="sender">Элемент</param>
		/// <param name="e">Параметры</param>
		private void Review_Click(object sender, EventArgs e)
		{
			// The chosen folder is written both to the on-screen control and to the report model.
			FolderBrowserDialog fbd = new FolderBrowserDialog
			{
                Description = "Выберите папку для выгрузки",
                ShowNewFolderButton = true
			};
			fbd.ShowDialog();
			// A cancelled dialog leaves SelectedPath empty, so nothing is changed.
			if(!string.IsNullOrEmpty(fbd.SelectedPath))
            {
                // Only the first panel control named SQUERY_EXPORT_PATH receives the path.
                foreach (MonoControl ctrl in m_panelControls)
				{
					if(ctrl.Name == "SQUERY_EXPORT_PATH")
					{
						ctrl.Text = fbd.SelectedPath;
						break;
					}
				}
				// The matching model entry also gets the path as its Value, so the saved
				// parameters agree with the display.
				foreach(ReportCommonControl reportCommonControl in m_reportControls.CommonControls())
				{
					if(reportCommonControl.Code == "SQUERY_EXPORT_PATH")
					{
						reportCommonControl.Value = fbd.SelectedPath;
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Создание группы иерархических срезов
		/// </summary>
		/// <param name="nameGroup">Имя</param>
		private void CreateGroupHierarchicalSelection(string nameGroup)
		{
			//Выборка варианта из всех вариантов
			foreach(ReportTree reportTree in m_reportControls.Trees())
			{
				// The first tree whose Name equals the group name becomes the selected variant
				// type.
				if(reportTree.Name == nameGroup)
				{
					m_selectedTypeHS = reportTree;
					break;
				}
			}
            // Nothing is built while m_selectedTypeHS is null.
            if (m_selectedTypeHS == null) return;
            
            // The main tree stays disabled while the panel is rebuilt and is enabled again at the
            // end.
            Tree.Enabled = false;
			//Начальное значение нумерации в дереве
			m_idNewElement = -1;
            // Changes recorded for the previous variant are discarded, and a fresh ordered change
            // set starts.
            m_selectedTypeHS.Changes = null;
			//Создание составляющей для группы иерархических срезов
			m_treeChanges = new OrderedDictionary<string, object>();
			//Выборка имени варианта
			m_nameVariant = string.IsNullOrEmpty(m_selectedTypeHS.SelectedName)
			                	? m_selectedTypeHS.Name
			                	: m_selectedTypeHS.SelectedName;
			//группы иерархических срезов
			m_treeHS = new MonoTree();
			// The second argument passed to TreeUtils.Configure is false.
			TreeUtils.Configure(m_treeHS, false);
			//Наименование варианта
			var uteVariant = new MonoTextEditor();
            // The variant editor shows the selected variant name, or the tree name when no variant
            // is chosen, and does not use the long-name spacing rule.
            InitializeControl(uteVariant, 0, m_nameVariant, m_selectedTypeHS.Code, true, false);
			//Выбор варианта
			var btnVariantOpenTree = CreateButton("BUTTON_VAR_OPEN_TREE", "get_dictionary", "Выбрать вариант");
			//Удаление варианта
			var btnVariantDeleteTree = CreateButton("BUTTON_VAR_DELETE_TREE", "treedel", "Удалить вариант");
            // Both buttons start disabled for system reports. The rules below can only disable
            // them further.
            btnVariantDeleteTree.Enabled = !m_reportControls.IsSystem;
			//Отображение контролов
			//Выбор варианта
            btnVariantOpenTree.Enabled = !m_reportControls.IsSystem;
			uteVariant.Top = 0;
			uteVariant.Left = 0;
            uteVariant.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
			// Editing is blocked for a system report, a system variant, or a non-admin user
			// viewing a base variant or one whose UserID differs from the save user.
			if(m_reportControls.IsSystem || m_selectedTypeHS.IsSystem ||
			   (!m_reportOutcome.IsAdmin && (m_selectedTypeHS.IsBase || m_selectedTypeHS.UserID.HasValue && m_selectedTypeHS.UserID.ToString() != m_reportControls.SaveUser)))
			{
                m_treeHS.Enabled = false;
                uteVariant.ReadOnly = true;
				uteVariant.Appearance.BackColor = txtVariant.BackColor; 
                uteVariant.Appearance.ForeColor = Color.Gray;
				// Inside the blocked case, a user who is neither admin nor owner also cannot open
				// other variants.
				if(!m_reportOutcome.IsAdmin && !m_reportControls.IsOwner)
				{
                    btnVariantOpenTree.Enabled = false;
				}
				if(m_selectedTypeHS.IsSystem)
				{
                    btnVariantDeleteTree.Enabled = false;
				}
			}
			// Base reports and base variants are read-only and cannot be deleted. A base report
			// additionally cannot open variants.
			if(m_reportControls.IsBase || m_selectedTypeHS.IsBase)
			{
                uteVariant.ReadOnly = true;
                btnVariantDeleteTree.Enabled = false;
				if(m_reportControls.IsBase)
				{
					btnVariantOpenTree.Enabled = false;
				}
			}
            uteVariant.ButtonsRight.Add(btnVariantOpenTree);
            uteVariant.ButtonsRight.Add(btnVariantDeleteTree);
            uteVariant.KeyPress -= uteVariant_KeyPress;
            uteVariant.KeyPress += uteVariant_KeyPress;
            uteVariant.Leave -= uteVariant_Leave;
            uteVariant.Leave += uteVariant_Leave;
            btnVariantOpenTree.Click -= buttonSelectTree_Click;
            btnVariantOpenTree.Click += buttonSelectTree_Click;
            btnVariantDeleteTree.Click -= buttonDeleteTree_Click;
            btnVariantDeleteTree.Click += buttonDeleteTree_Click;
			// The editor joins m_listControls here and reaches the panel through the AddRange call
			// further down.
			AddControlToPanel(uteVariant, null);
			m_treeHS.Left = 1;
            // The tree sits 4 px below the editor and fills the rest of the panel height.
            m_treeHS.Top = uteVariant.Top + uteVariant.Height + 4;
			m_treeHS.Height = UltraPanelDynamic.Height - m_treeHS.Top;
            m_treeHS.Width = UltraPanelDynamic.Width;
            m_treeHS.Visible = true;
            m_treeHS.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
			m_panelControls.Add(m_treeHS);
            m_treeHS.Click -= TreeRightClick;
            m_treeHS.Click += TreeRightClick;
            m_treeHS.AfterCheck -= m_treeHS_AfterCheck;
            m_treeHS.AfterCheck += m_treeHS_AfterCheck;
            m_treeHS.DragDrop -= m_treeHS_DragDrop;
            m_treeHS.DragDrop += m_treeHS_DragDrop;
            m_treeHS.DragOver -= m_treeHS_DragOver;
            m_treeHS.DragOver += m_treeHS_DragOver;
			m_treeHS.Name = "ReportTree";
            m_treeHS.AllowDrop = true;
			// The collected controls, including the variant editor, are added to the panel
			// together.
			m_panelControls.AddRange(m_listControls.ToArray());
			//Для отображения (Без этого не всегда)
			Application.DoEvents();
			//Заполнение дерева
            if (m_reportOutcome.HierarchicalTrees.Count > 0)
            {
                // BeginUpdate and EndUpdate sit in try/finally, so the tree resumes updating even
                // if building throws.
                m_treeHS.BeginUpdate();
                try
                {
                    // The tree is built only when an outcome exists for this group name; a null
                    // lookup leaves the tree empty.
                    var tree = (NavigationTreeOutcome)m_reportOutcome.HierarchicalTrees[nameGroup];
                    if (tree != null)
                    {
                        TreeBuilder.Build(m_treeHS, tree.Tree, true, true, nameGroup, CreateUltraTreeNode);
                    }
                }
                finally
                {
                    m_treeHS.EndUpdate();
                }
			}
		    Tree.Enabled = true;
			// The editor width is set last, after the panel controls are in place.
			uteVariant.Width = UltraPanelDynamic.Width;
		}

		/// <summary>
		/// Check state is mirrored into the item's Access flags and then recorded as a change.
		/// </summary>
		private void m_treeHS_AfterCheck(object sender, NodeEventArgs e)
		{
			INavigationItem navigationItem = GetNodeItem(e.TreeNode); 
			if (e.TreeNode.CheckedState == Allabex.Core.MonoControls.CheckState.Checked)
            {
                // A checked item gets Access 1, and AccessBase becomes -1 when its name carries
                // the "(-1)" prefix and 1 otherwise.
                navigationItem.AccessBase = navigationItem.Name.StartsWith("(-1)") ? -1 : 1;
                navigationItem.Access = 1;
            }
            else
            {
                // Unchecking sets both Access and AccessBase to 0.
                navigationItem.Access = 0;
                navigationItem.AccessBase = 0;
            }
            AccumulateTreeChanges(e.TreeNode, DocumentReportEnum.TreeMode.All);
		}

		private void m_treeHS_SelectionDragStart(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Добавление узла к дереву
		/// </summary>
		/// <param name="item">Узел</param>
        /// <returns></returns>
		protected virtual MonoTreeNode CreateUltraTreeNode(INode<INavigationItem> item)
		{
			INavigationItem data = item.Data;
			// The node key is NodeId, and the Tag holds the whole INode wrapper. Nodes from
			// CreateNode instead hold the NavigationItem directly.
			return new MonoTreeNode(data.NodeId, data.Name) {Tag = item}; 
		}

		/// <summary>
		/// Удаление варианта иерархических срезов
		/// </summary>
		/// <param name="sender">Элемент</param>
		/// <param name="e">Параметры</param>
		private void buttonDeleteTree_Click(object sender, MonoEditorButtonEventArgs e)
		{
			// Deleting and opening a variant both go through SaveTree, differing only in operation
			// mode.
			SaveTree(DocumentReportEnum.OperationMode.Delete);
		}

		private void buttonSelectTree_Click(object sender, MonoEditorButtonEventArgs e)
		{
			SaveTree(DocumentReportEnum.OperationMode.Open);
		}

		/// <summary>
		/// Событие возникающее после завершения редактирования dropdown элемента
		/// </summary>
		/// <param name="sender">Поле</param>
		/// <param name="e">Параметры</param>
		private void uteVariant_Leave(object sender, EventArgs e)
		{
			// Leaving the editor does nothing while IsCapturing is set.
			if (IsCapturing)
			{
				return;
			}
			// An Edit request is raised only when the text differs from the name shown at build
			// time. It carries the base link, the selected variant link and the current user.
			if (m_nameVariant != ((MonoTextEditor)sender).Text)
			{
				if (OperationVariant != null)
				{
		            OperationVariant(this,
			                         new ReportEventArgs(OutcomeInfo)
			                         	{
			                         		Name = ((MonoTextEditor) sender).Text, 
                                            LinkBaseVariant = (m_selectedTypeHS.Link), 
                                            LinkVariant = (m_selectedTypeHS.SelectedLink), 
                                            Owner = m_reportControls.UserID(),
			                         		OperationMode = DocumentReportEnum.OperationMode.Edit,
			                         		VariantMode = DocumentReportEnum.VariantMode.Tree
			                         	});
				}
			}
		}
		
		/// <summary>
		/// Добавление варианта для иерархических срезов после нажатия Enter
		/// </summary>
		/// <param name="sender">Объект</param>
		/// <param name="e">Параметры</param>
		private void uteVariant_KeyPress(object sender, MonoKeyPressEventArgs e)
		{
			// Enter moves focus to uwTree, and losing focus raises Leave, which sends any rename.
			if(e.KeyChar == '\r')
			{
				if(uwTree != null)
				{
					uwTree.Focus();
				}
			}
		}
		
		/// <summary>
		/// Переименование элемента в дереве
		/// </summary>
		/// <param name="sender">Сообщитель</param>
		/// <param name="e">Элемент</param>
		private void m_treeHS_AfterLabelEdit(object sender, NodeEventArgs e)
		{
			MonoTreeNode node = e.TreeNode;
			if (node != null)
			{
                INavigationItem navigationItem = GetNodeItem(node);
				if (navigationItem != null)
				{
					if (node.Text != navigationItem.Name)
					{
                        // A "(-1)" prefix is kept on Name when AccessBase is -1, matching the rule
                        // in AfterCheck. PluginName keeps the plain text.
                        navigationItem.Name = navigationItem.AccessBase == -1 ? string.Format("(-1){0}", node.Text) : node.Text;
                        navigationItem.PluginName = node.Text;
                        // A change is recorded only when the edited text differs from the stored
                        // name.
                        AccumulateTreeChanges(node, DocumentReportEnum.TreeMode.All);
					}
				}
			}
		}
		#region Работа с контекстным меню
		/// <summary>
		/// Контекстное меню
		/// </summary>
		/// <param name="sender">Меню</param>
		/// <param name="e">Параметры</param>
		private void TreeRightClick(object sender, EventArgs e)
		{
			// Only the right button opens a menu. The event args are cast to mouse args without a
			// check.
			MonoMouseEventArgs me = (MonoMouseEventArgs)e;
			if (me.Button == MonoMouseButtons.Right)
			{
				MonoContextMenuStrip cmsTreeItems = new MonoContextMenuStrip();
				MonoTreeNode selectedNode = ((MonoTree)sender).ActiveNode;
				if (selectedNode != null)
				{
					// The clicked node is activated first, so the menu actions work on it.
					ActivateNode(selectedNode);
					cmsTreeItems.Items.Clear();
					cmsTreeItems.Items.Add("Новый уровень", KmNewLevel);
					cmsTreeItems.Items.Add("Добавить элемент", KmAddElem);
					cmsTreeItems.Items.Add("Добавить элемент как отдельный уровень", KmAddElemHowLevel);
					cmsTreeItems.Items.Add("-");
					cmsTreeItems.Items.Add("Переименовать", KmRename);
					cmsTreeItems.Items.Add("Удалить", KmDelete);
					cmsTreeItems.Items.Add("-");
					cmsTreeItems.Items.Add("Переместить в самый верх", KmUpMostLevel);
					cmsTreeItems.Items.Add("Переместить уровень вверх", KmUpLevel);
					cmsTreeItems.Items.Add("Переместить уровень вниз", KmDownLevel);
					cmsTreeItems.Items.Add("Переместить в самый низ", KmDownMostLevel);
					cmsTreeItems.Items.Add("Перенести элемент в другой уровень", KmMoveItem);
					cmsTreeItems.Items.Add("Скопировать элемент в другой уровень", KmCopyItem);
					cmsTreeItems.Items.Add("-");
					cmsTreeItems.Items.Add("Свернуть все", KmCollapseAll);
					cmsTreeItems.Items.Add("Развернуть все", KmExpandAll);
					// Root nodes offer clearing the whole tree, and child nodes offer inverting
					// their sum.
					if (selectedNode.Parent == null)
					{
						cmsTreeItems.Items.Add("Очистить (удалить все элементы и уровни)", KmClearAllLevel);
					}
					else
					{
						cmsTreeItems.Items.Add("Инвертировать сумму по этому элементу", KmInvert);
					}

					// The menu Tag holds the node the menu was opened for.
					cmsTreeItems.Tag = selectedNode;
					cmsTreeItems.Show(me.Location);
				}
				else
				{
					// A click on empty space clears the current selection, so the actions that
					// follow have no target node.
					if (m_currentTreeNode != null)
					{
						m_currentTreeNode.Selected = false;
					}
					m_currentTreeNode = null;

					cmsTreeItems.Items.Clear();
					cmsTreeItems.Items.Add("Новый уровень", KmNewLevel);
                    // Adding an element is offered only when a variant type has been selected.
                    if (m_selectedTypeHS != null)
					{
						cmsTreeItems.Items.Add("Добавить элемент", KmAddElem);
					}
					cmsTreeItems.Items.Add("Добавить элемент как отдельный уровень", KmAddElemHowLevel);
					cmsTreeItems.Items.Add("-");
					cmsTreeItems.Items.Add("Свернуть все", KmCollapseAll);
					cmsTreeItems.Items.Add("Развернуть все", KmExpandAll);
					cmsTreeItems.Items.Add("Очистить (удалить все элементы и уровни)", KmClearAllLevel);
					cmsTreeItems.Show(me.Location);
				}
			}
		}
		#endregion
		/// <summary>
		/// Добавление вариантов в дерево
		/// </summary>
		/// <param name="name">Имя добавляемого варианта</param>
		/// <param name="subNode">Это вложенный или основной вариант</param>
        /// <returns>Новый узел</returns>
		private MonoTreeNode CreateNode(string name, bool subNode)
        {
			// New items take decreasing negative links from m_idNewElement. After a rebuild the
			// first gets "-1", the next "-2", and so on.
			NavigationItem navigationItem = new NavigationItem
			{
			    Link = (m_idNewElement--).ToString(),
			    Name = name,
                PluginName = name,
                Image = subNode ? "currency" : "bag",
                Access = 1,
                AccessBase = 1
			};
			MonoTreeNode result = new MonoTreeNode(navigationItem.Link, navigationItem.Name)
			{
				Override = {NodeStyle = NodeStyle.CheckBox},
				CheckedState = navigationItem.Access == 0 ? Allabex.Core.MonoControls.CheckState.Unchecked : Allabex.Core.MonoControls.CheckState.Checked
			};
            SetNodeImage(result, navigationItem.Image);
			result.Tag = navigationItem;
		    return result;
		}

		/// <summary>
		/// The row must have "name" and "record" columns, which set the caption and Code. An
		/// "object" column, if present, fills PluginNameWeb.
		/// </summary>
		private MonoTreeNode CreateNode(DataRow row, bool subNode)
		{
			string name = row["name"].ToString();
			MonoTreeNode item = CreateNode(name, subNode);
			NavigationItem navigationItem = (NavigationItem)item.Tag;
            navigationItem.Code = row["record"].ToString();
            if (row.Table.Columns.Contains("object"))
            {
                navigationItem.PluginNameWeb = row["object"].ToString();
            }
			return item;
		}
		
		/// <summary>
		/// Добавление папки
		/// </summary>
		/// <param name="prevNode">Предыдущий элемент. null Если это first</param>
		/// <param name="name">Название (конт. меню Новый уровень)</param>
        /// <returns>Новый узел</returns>
		private MonoTreeNode CreateParentNode(MonoTreeNode prevNode, string name)
		{
			//Нет родителя
			MonoTreeNode item = CreateNode(name, false);
			// With no previous node, the level is appended at the end and recorded as an addition.
			if (prevNode == null)
			{
				m_treeHS.Nodes.Add(item);
                AccumulateTreeChanges(item, DocumentReportEnum.TreeMode.Add);
				// When a node is visible before it, the new level's Mark is one more than that
				// node's mark.
				if (item.PrevVisibleNode != null)
				{
                    INavigationItem ni = GetNodeItem(item);
                    ni.Mark = (GetItemPrevMark(item) + 1).ToString();
				}
			}
			else
			{
				// The new level goes right after the top-level node holding prevNode. For example,
				// prevNode at top-level index 2 puts it at 3, and a child of the node at index 1
				// puts it at 2.
				int index = prevNode.Index + 1;
				if (prevNode.Parent != null)
				{
					index = prevNode.Parent.Index + 1;
				}

                NavigationItem ni = (NavigationItem)item.Tag;
                // Mark starts at the insert index, and RefreshOrders then renumbers the orders
                // from that position.
                ni.Mark = index.ToString();
				m_treeHS.Nodes.Insert(index, item);
				RefreshOrders(item.Index, null);
			}

			// The new level becomes active and selected, so the next action works on it.
			m_treeHS.ActiveNode = item;
			item.Selected = true;
			return item;
		}

		/// <summary>
		/// Works like the name overload, but the item's caption and codes come from the data row.
		/// </summary>
		private MonoTreeNode CreateParentNode(MonoTreeNode prevNode, DataRow row)
		{
			MonoTreeNode item = CreateNode(row, false);
			if (prevNode == null)
			{
				m_treeHS.Nodes.Add(item);
			    AccumulateTreeChanges(item, DocumentReportEnum.TreeMode.Add);
				if (item.PrevVisibleNode != null)
				{
                    INavigationItem ni = GetNodeItem(item);
				    ni.Mark = (GetItemPrevMark(item) + 1).ToString();
				}
			}
			else
			{
				int index = prevNode.Index + 1;
				if (prevNode.Parent != null)
				{
					index = prevNode.Parent.Index + 1;
				}

                NavigationItem ni = (NavigationItem)item.Tag;
                ni.Mark = index.ToString();
				m_treeHS.Nodes.Insert(index, item);
                RefreshOrders(item.Index, null);
			}
			m_treeHS.ActiveNode = item;
			item.Selected = true;
			return item;
		}
	}
}
