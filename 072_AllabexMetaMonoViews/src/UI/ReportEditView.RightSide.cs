/*
 * Builds the right-hand panel of the report editor from the node selected in the report tree, and
 * tracks which tree node and filter (otbor) are current. CreateRightSide maps the node's key, or
 * its parent's key for child nodes, to a ReportElementEnum group. It then saves the state of the
 * previously shown group, clears the panel and creates the controls for the new group.
 * m_prevGroupControls carries the group between calls and decides both what gets saved and whether
 * a rebuild is needed. The context-menu handlers act on m_currentOtbor and m_currentTreeNode,
 * which ActivateNode sets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Allabex.Core.Chips.Mono;
using Allabex.Core.Chips.Pdf.Mono.ModalWindows;
using Allabex.Core.Common;
using Allabex.Core.DataObjects.Shared;
using Allabex.Core.DomainObjects.Analysis;
using Allabex.Core.DomainObjects.Select;
using Allabex.Core.Events;
using Allabex.Core.MonoClasses;
using Allabex.Core.MonoClasses.Attributes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.AutocompleteTextbox;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Grid.Control;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.ToolTip;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Controls.Events;
using Allabex.Core.MonoViews.Controls.SelectedFilter;
using Allabex.Core.MonoViews.MainForm;
using Allabex.Core.Views;
using Allabex.Core.Constants;
using Allabex.Core.Chips;
using Allabex.Core.Chips.Pdf.Mono;
using Allabex.Core.Common.Enums;
using Allabex.Core.Common.Extensions;
using Allabex.Core.Common.SimpleRequests;
using Allabex.Core.Configuration;
using Allabex.Core.DataObjects;
using Allabex.Core.DataObjects.FilteredSql;
using Allabex.Core.Extensions;
using Allabex.Core.MonoControls.Shared.Interfaces;
using Allabex.Core.MonoViews.Controls.Events.EventHandlers;
using Allabex.Core.MonoViews.Dialogs;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Report;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.MonoViews.UI.Wizard2;
using Allabex.Meta.Views;
using Allabex.Core.DomainObjects.Shared.Common.Collections;
using Allabex.Core.DomainObjects.Shared.Controls;
using Allabex.Core.DomainObjects.Shared.Controls.Misc;
using Allabex.Core.DomainObjects.Shared.Controls.Workspace;
using Allabex.Core.DomainObjects.Shared.Extensions;
using Allabex.Core.MonoViews.Controls.Events.Args;
using Allabex.Core.MonoViews.Controls.Workspace.Workspaces;
using Allabex.Core.MonoViews.UI;
using Allabex.Meta.DomainControllers;
using Allabex.Meta.DomainModels;
using Allabex.Meta.MonoViews.KSControls.Controls.WaitPanel;

namespace Allabex.Meta.MonoViews.UI
{
    /// <summary>
    /// Режим редактирования отчета.
    /// </summary>
    public partial class ReportEditView : BaseDocumentEditView, IReportEditView
    {
        #region IToolbarHost

        #region Attributes

        /// <summary>
        /// Selects and remembers the node. The direct cast means a non-null argument that is not a
        /// MonoTreeNode throws here even though SelectNode ignores it.
        /// </summary>
        public void ActivateNode(object node)
        {            
            SelectNode(node);
            m_currentTreeNode = (MonoTreeNode)node;            
            // Only a ReportOtbor tag replaces the current filter; otherwise the filter from an
            // earlier activation stays current while the tree node changes.
            if (m_currentTreeNode.Tag is ReportOtbor)
            {
                m_currentOtbor = (BaseReportOtbor)m_currentTreeNode.Tag;
            }
        }

        public void SelectNode(object node)
        {
            try
            {
                // Anything other than a MonoTreeNode, including null, is silently skipped, and any
                // exception raised while selecting is swallowed.
                var sub = node as MonoTreeNode;
                if (sub != null)
                {
                    // m_treeHS is optional; when it is null the node is only marked selected
                    // without becoming the active node.
                    if (m_treeHS != null)
                    {
                        m_treeHS.ActiveNode = sub;
                    }
                    sub.Selected = true;
                }
            }
            catch
            {
            }
        }

        #region Контекнтое меню

        private void KMInversOtbor(object sender, EventArgs e)
        {
            // Marks the current filter as excluding and shows the XOR filter icon; relies on
            // ActivateNode having set both m_currentOtbor and m_currentTreeNode.
            m_currentOtbor.Excluding = true;
            SetNodeImage(m_currentTreeNode, "filter_xor_on");
        }

        private void KMStraightOtbor(object sender, EventArgs e)
        {
            m_currentOtbor.Excluding = false;
            // Back to a normal filter: the icon shows whether the filter has selected links
            // ("filter_on") or none ("filter_empty").
            SetNodeImage(m_currentTreeNode, m_currentOtbor.IsSelectedLinks ? "filter_on" : "filter_empty");
        }


        #endregion

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Создание правой части документа.
        /// </summary>
        private void CreateRightSide()
        {
            if (Tree.ActiveNode == null)
            {
                return;
            }
            // определение типа и типа предыдущего узла
            SetNote(Tree.ActiveNode.Tag);
            // Runs before the early returns below, so the short-form button is created on the
            // first call whenever ShortForm is set, whichever node is active.
            if (m_listControls.Count == 0 && m_reportControls.ShortForm)
            {
                CreateButtonShotForm();
                m_panelControls.AddRange(m_listControls.ToArray());
            }
            // A child node is shown as part of its parent's group, so the parent's key overrides
            // the node's own key.
            var keyNode = ConvertToReportElementEnum(Tree.ActiveNode.Key);
            if (Tree.ActiveNode.Parent != null)
            {
                keyNode = ConvertToReportElementEnum(Tree.ActiveNode.Parent.Key);
            }
            // Skips the rebuild when the group has not changed. For a root node this applies to
            // every group. For child nodes it applies only to CONTROL, SYSTEM_CONTROL and GROUP.
            // Moving between two OTBOR or TREE children therefore still rebuilds, because each
            // child shows its own selection.
            if ((Tree.ActiveNode.Parent == null && m_prevGroupControls == keyNode) ||
                (keyNode == ReportElementEnum.CONTROL && m_prevGroupControls == keyNode) ||
                (keyNode == ReportElementEnum.SYSTEM_CONTROL && m_prevGroupControls == keyNode) ||
                (keyNode == ReportElementEnum.GROUP && m_prevGroupControls == keyNode)
                )
            {
                return;
            }
            //удаление панели и сохранение в зависимости от типа
            m_topControl = 0;
            // Control values are saved before ClearPanelControls, while the controls holding them
            // still exist; this only happens when the panel has controls.
            if(m_panelControls.Count > 0)
            {
                if (m_prevGroupControls == ReportElementEnum.CONTROL)
                {
                    SaveCommonControls();
                }
                else if (m_prevGroupControls == ReportElementEnum.SYSTEM_CONTROL)
                {
                    SaveSystemControls();
                }
                ClearPanelControls();
            }
            // Tree and grouping state is written back to the report object whatever the panel
            // held.
            switch (m_prevGroupControls)
            {
                case ReportElementEnum.TREE:
                    SaveTree(DocumentReportEnum.OperationMode.TransferDataToObject);
                    break;
                case ReportElementEnum.GROUP:
                    SaveGroup(DocumentReportEnum.OperationMode.TransferDataToObject);
                    break;
            }
            switch (m_prevGroupControls)
            {
                case ReportElementEnum.OTBOR:
                case ReportElementEnum.SQUERY:
                case ReportElementEnum.EXPORT_SQUERY:
                    // Leaving any of the three filter kinds synchronises their checked links
                    // before the grid is dropped.
                    SyncCheckedLinks(true);
                    break;
            }
            //отписываем события у контролов
            UnsubscribeEventsGroupAndSort();
            // Cleared so that a non-null grid after the switch can only come from this rebuild;
            // the checks at the filter case and at the end rely on that.
            m_gridOtbor = null;
            ShowMark(false);
            VisibleButtonOtbor(false);
            //создание из в завивимости от типа.
            switch (keyNode)
            {
                case ReportElementEnum.CONTROL:
                    // Controls are ordered before being created, and hidden ones (NotVisible) are
                    // skipped.
                    m_reportControls.SortByOrders();
                    GetCountNastrDateTime();
                    foreach (var control in m_reportControls.CommonControls().Where(t => !t.NotVisible))
                    {
                        CreateCommonControl(control);
                    }
                    AddScrollControl();
                    CreateButtonShotForm();
                    m_panelControls.AddRange(m_listControls.ToArray());
                    break;
                case ReportElementEnum.SYSTEM_CONTROL:
                    foreach (var control in m_reportControls.SystemControls())
                    {
                        CreateCommonControl(control);
                    }
                    CreateButtonShotForm();
                    m_panelControls.AddRange(m_listControls.ToArray());
                    break;
                case ReportElementEnum.TREE:
                    
                    if (Tree.ActiveNode.Parent == null)
                    {
                        if (Tree.ActiveNode.Nodes.Count > 0)
                        {
                            // A root hierarchy node with children opens its first child. With no
                            // children, a hint message is shown instead.
                            CreateGroupHierarchicalSelection(Tree.ActiveNode.Nodes[0].Text);                            
                        }
                        else
                        {
                            ShowMessageSelection("Выберите иерархический отбор");
                        }
                    }
                    else
                    {
                        CreateGroupHierarchicalSelection(Tree.ActiveNode.Text);                        
                    }
                    break;
                case ReportElementEnum.GROUP:                                      
                    // Grouping is the only case that turns the mark on; every rebuild first turns
                    // it off above.
                    ShowMark(true);
                    if (Tree.ActiveNode.Parent == null)
                    {
                        if (Tree.ActiveNode.Nodes.Count > 0)
                        {
                            CreateGroupAndSort();
                        }
                        else
                        {
                            ShowMessageSelection("Выберите группировку");
                        }
                    }
                    else
                    {
                        CreateGroupAndSort();
                    }
                    break;                
                case ReportElementEnum.OTBOR:
                case ReportElementEnum.SQUERY:
                case ReportElementEnum.EXPORT_SQUERY:
                    if (Tree.ActiveNode.Parent == null)
                    {
                        ShowMessageSelection("Выберите отбор");
                    }
                    else
                    {
                        Tree.ActiveNode.Selected = true;
                        SetCurrentOtbor(keyNode);
                        if (m_currentOtbor != null)
                        {                            
                            CreateGroupOtbor();
                            // Nodes listed in m_savingTreeNodes get a read-only (disabled) filter
                            // grid.
                            if(m_savingTreeNodes.Contains(Tree.ActiveNode) && m_gridOtbor != null)
                            {
                                m_gridOtbor.Enabled = false;
                            }
                        }
                        m_prevGroupControls = keyNode;
                        // Returning here skips clearing the grid's DataSource below, so the filter
                        // grid keeps its data; all other cases, including a filter root, fall
                        // through.
                        return;
                    }
                    break;
            }
            // Recorded after building so the next call knows what to save and whether it can skip.
            // An unknown key stores NONE, leaving the panel empty.
            m_prevGroupControls = keyNode;
            if (m_gridOtbor != null)
            {
                m_gridOtbor.DataSource = null;
            }            
        }

        /// <summary>
        /// Добавление пустого контрола, для скролинга панели.
        /// </summary>
        private void AddScrollControl()
        {
            // The first label is laid out by InitializeControl. The second is a transparent
            // 1-pixel strip, 5 pixels above it and one TAB to its right. Its width,
            // m_maxWidthControl + 30, gives the panel content to scroll across.
            var control = new MonoLabel();
            InitializeControl(control, 250, string.Empty, string.Empty, true, true);
            var control2 = new MonoLabel
            {
                Top = control.Top - 5,
                Left = control.Left + control.Width + TAB,
                Height = 1,
                Width = m_maxWidthControl + 30,
                BackColor = Color.Transparent
            };
            m_listControls.Add(control2);
        }

        /// <summary>
        /// Узнать колличество дополнительных данных для настроек страницы.
        /// </summary>
        private void GetCountNastrDateTime()
        {
            bool visible;
            // Only the visible flag returned by GetDateInfo is used. When it is false, m_listData
            // keeps its previous value rather than being reset.
            m_reportControls.GetDateInfo(out visible);
            if (visible)
            {
                m_listData = new List<KSDateTimeEditor2>();
            }
        }

        /// <summary>
        /// Преобразовать строку в ReportElementEnum.
        /// </summary>
        /// <param name="value">строка.</param>
        /// <returns>результат.</returns>
        private ReportElementEnum ConvertToReportElementEnum(string value)
        {
            // Case-sensitive exact match on the tree key; any other string, including null, yields
            // NONE.
            switch (value)
            {
                case "CONTROL":
                    return ReportElementEnum.CONTROL;
                case "SYSTEM_CONTROL":
                    return ReportElementEnum.SYSTEM_CONTROL;
                case "TREE":
                    return ReportElementEnum.TREE;
                case "GROUP":
                    return ReportElementEnum.GROUP;
                case "OTBOR":
                    return ReportElementEnum.OTBOR;
                case "SQUERY":
                    return ReportElementEnum.SQUERY;
                case "EXPORT_SQUERY":
                    return ReportElementEnum.EXPORT_SQUERY;
                default:
                    return ReportElementEnum.NONE;
            }
        }

        /// <summary>
        /// Добавление сообщение на шкуру формы.
        /// </summary>
        /// <param name="text">сообщение</param>
        private void ShowMessageSelection(string text)
        {
            // Roughly centres the hint: on a 600×400 panel the label gets Top 200 and Left 280,
            // with a fixed width of 200.
            var label = new MonoLabel
            {
                Top = UltraPanelDynamic.Height / 2,
                Left = UltraPanelDynamic.Width / 2 - 20,
                Width = 200,
                Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font,
                BackColor = Color.Transparent,
                Text = text
            };
            // Added straight to the panel rather than to m_listControls, so it is removed with the
            // panel contents on the next rebuild.
            m_panelControls.Add(label);
        }

        /// <summary>
        /// Отобразить пометку для узла группировки.
        /// </summary>
        /// <param name="visible">видемость.</param>
        private void ShowMark(bool visible)
        {
        }
        #endregion
    }
}
