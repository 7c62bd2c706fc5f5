/*
 * Builds and edits a hierarchical selection tree in a report editor, where root nodes are levels
 * and their children are items. Items come from typed names, from checked rows of a data table, or
 * from copying. Every insert, update, move or delete goes through AccumulateTreeChanges, which
 * keeps one pending entry per item link in m_treeChanges. SaveTree passes those entries on through
 * the OperationTree event, and SavedTree then clears them. GetSqueryDataElements parses a
 * stored-procedure call, fills its parameters from the report's controls and raises GetReportDict
 * to load the items to choose from.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Allabex.Core.Calculator;
using Allabex.Core.Chips.Pdf.Mono;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Identifiers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.MonoControl;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.Popups;
using Allabex.Core.ReportGenerator;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.DomainObjects.Report;
using Allabex.Meta.DomainObjects.Settings;
using Allabex.Meta.Domain_Models.Report;
using Allabex.Meta.Domain_Models.SquerySettings;
using Allabex.Meta.MonoViews.UI.Extensions;
using Allabex.Meta.Util.SquerySettings;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.MonoViews.UI
{
    public partial class ReportEditView : BaseDocumentEditView, IReportEditView
    {
        /// <summary>
        /// Создает вложенный узнл положенного узла
        /// </summary>
        /// <param name="parentNode">положенный узел</param>
        private void CreateSubNode(MonoTreeNode parentNode, string name)
        {
            // The node is added to the parent before AccumulateTreeChanges runs, so the node
            // already has a parent and keeps its mark. Its SelfLink is set to the parent's Link so
            // the pending insert records the level it belongs to.
            MonoTreeNode node = CreateNode(name, true);
            INavigationItem nodeItem = GetNodeItem(node);
            INavigationItem nodeParentItem = GetNodeItem(parentNode);

            nodeItem.SelfLink = nodeParentItem.Link;
            parentNode.Nodes.Add(node);

            AccumulateTreeChanges(node, DocumentReportEnum.TreeMode.Insert);
        }

        private void CreateSubNode(MonoTreeNode parentNode, DataRow row)
        {
            // Same as the name overload, but the node is built from a data row.
            MonoTreeNode node = CreateNode(row, true);
            INavigationItem nodeItem = GetNodeItem(node);
            INavigationItem nodeParentItem = GetNodeItem(parentNode);

            nodeItem.SelfLink = nodeParentItem.Link;
            parentNode.Nodes.Add(node);

            AccumulateTreeChanges(node, DocumentReportEnum.TreeMode.Insert);
        }

        /// <summary>
        /// Перенумеровывает элементы в отчете в иерархическом отборе с индекса indexFirst до indexLast включительно
        /// </summary>
        /// <param name="indexFirst">Индекс с которого начинается перенумерация</param>
        /// <param name="indexLast">Индекс после которого заканчивается перенумерация (null, если перенумеровывать до конца)</param>
        private void RefreshOrders(int indexFirst, int? indexLast)
        {
            // Only the root nodes (levels) of m_treeHS are renumbered. If no upper bound is given,
            // the range runs to the last root node.
            if (!indexLast.HasValue)
            {
                indexLast = m_treeHS.Nodes.Count - 1;
            }
            int counter = 0;
            foreach (var node in m_treeHS.Nodes)
            {
                // counter carries the last mark seen, so nodes inside the range continue from the
                // node before them. Example: marks 1,2,3,4 with indexFirst 1 and indexLast 2 are
                // handled like this. Node 0 sets counter to 1 and is skipped. Nodes 1 and 2 get
                // marks 2 and 3 and are recorded as updates. Node 3 sets counter to 4.
                var nodeItem = GetNodeItem(node);

                // Проставляем порядок (mark) для всех элементов, у которых его нет в базе.
                if (String.IsNullOrEmpty(nodeItem.Mark))
                {
                    // A node with no mark gets counter+1 here and then the same value again from
                    // ++counter below, so it is always numbered and recorded, even outside the
                    // range.
                    nodeItem.Mark = (counter + 1).ToString();
                }
                else if (node.Index < indexFirst || (indexLast.HasValue && node.Index > indexLast))
                {
                    counter = Convert.ToInt32(nodeItem.Mark);
                    continue;
                }

                nodeItem.Mark = (++counter).ToString();
                AccumulateTreeChanges(node, DocumentReportEnum.TreeMode.Update);
            }
        }
        private int GetItemPrevMark(MonoTreeNode node)
        {
            // Returns the mark of the level above the previous visible node. If that node is a
            // root it is its own level; otherwise its parent's mark is used. Returns 0 when there
            // is no previous node or the mark is empty.
            if (node.PrevVisibleNode != null)
            { 
                var nodePrevItem = node.PrevVisibleNode.Parent == null ? GetNodeItem(node.PrevVisibleNode) : GetNodeItem(node.PrevVisibleNode.Parent);
                if (!String.IsNullOrEmpty(nodePrevItem.Mark))
                {
                    return Convert.ToInt32(nodePrevItem.Mark);
                }
            }

            return 0;
        }

        //Новый уровень
        private void KmNewLevel(Object sender, EventArgs e)
        {
            // Creates a level relative to the current node; any failure is shown to the user and
            // logged instead of being thrown.
            try
            {
                CreateParentNode(m_currentTreeNode, "Новый уровень");
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowAndLogError("Ошибка при добавлении нового уровня", ex);
            }
        }
        private void KmAddElem(Object sender, EventArgs e)
        {
        } //Добавить элемент

        private void AddElementsSourceDS(DataTable dt, DataRow drActive)
        {
            // Mode 4 means "add only the checked rows under the current level". It changes to 0
            // when any checked row has child rows, that is, rows whose link_self equals its link.
            int mode = 4;
            DataRow[] selectedRows = dt.Select(String.Format("{0} = 1", "CHECKED"));
            DataView dview = new DataView(dt);
            foreach (DataRow row in selectedRows)
            {
                dview.RowFilter = String.Format("link_self = {0}", row["link"]);
                if (dview.Count > 0)
                {
                    mode = 0;
                    break;
                }
            }

            if (mode != 4)
            {
                // Asked only when checked rows have children. Yes then Yes gives mode 1 (children
                // also become levels). Yes then No gives mode 2 (children are added flat). No
                // gives mode 3 (only the checked rows). Cancel adds nothing.
                switch (ChooseBox.Show("Добавить дочерние элементы?", "Внимание", ChooseBoxButtons.YesNo | ChooseBoxButtons.Cancel, ChooseIcons.Question))
                {
                    case ChooseBoxDialogResult.Yes:
                        switch (ChooseBox.Show("Добавить также дочерний элемент как уровень?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question))
                        {
                            case ChooseBoxDialogResult.Yes:
                                mode = 1;
                                break;
                            case ChooseBoxDialogResult.No:
                                mode = 2;
                                break;
                        }
                        break;
                    case ChooseBoxDialogResult.No:
                        mode = 3;
                        break;
                    case ChooseBoxDialogResult.Cancel:
                        return;
                }
            }

            // With no children and no current level, mode 3 is used so a level gets created for
            // the rows.
            if (mode == 4 && m_currentTreeNode == null)
                mode = 3;

            DataView dvSource = new DataView(dt);
            List<string> mainLevel = new List<string>();
            // mainLevel is shared by every checked row. It records which links have already become
            // levels, so a row reached twice is not turned into a level again.
            foreach (DataRow row in selectedRows)
            {
                string link = row["link"].ToString();
                switch (mode)
                {
                    case 0://Ничего не обнаружено
                        return;
                    case 1://Дочернненый как уровень
                        AddElementsSourceDS(dvSource, link, mode, mainLevel);
                        break;
                    case 2://Дочернненые элементы
                        AddElementsSourceDS(dvSource, link, mode, mainLevel);
                        break;
                    case 3://Новый: Только отмеченный с уровнем
                        if (m_currentTreeNode == null)
                        {
                            // The new level takes its text from the active row if one is given,
                            // otherwise from the first checked row. Later rows reuse
                            // m_currentTreeNode.
                            DataRow dr = drActive ?? row;
                            m_currentTreeNode = CreateParentNode(null, dr);
                        }
                        CreateSubNode(m_currentTreeNode, row);
                        break;
                    case 4://Только отмеченный без уровня
                        if (m_currentTreeNode != null)
                        {
                            CreateSubNode(m_currentTreeNode, row);
                        }
                        break;
                }
            }
        }

        private void AddElementsSourceDS(DataView dv, string link, int mode, List<string> mainLevel)
        {
            // The row is found again by its link. Only the first level built in a call may reuse
            // the current node. Every later one, including levels built for children in mode 1,
            // becomes a new root level.
            if (mainLevel.Contains(link)) return;
            dv.RowFilter = String.Format("link={0}", link);
            if (dv.Count == 0) return;
            MonoTreeNode node;
            if (mainLevel.Count == 0)
            {
                node = m_currentTreeNode ?? CreateParentNode(null, dv[0].Row);
            }
            else
            {
                node = CreateParentNode(null, dv[0].Row);
            }
            // The row itself is added as the first item of its own level. Its children are then
            // taken from a snapshot table, so the view's filter can be changed while recursing.
            CreateSubNode(node, dv[0].Row);
            mainLevel.Add(link);
            dv.RowFilter = String.Format("link_self={0}", link);
            AddElementsChildRecusrs(dv, dv.ToTable(), node, mode, mainLevel);
        }

        private void AddElementsChildRecusrs(DataView dv, DataTable childs, MonoTreeNode node, int mode, List<string> mainLevel)
        {
            // Descendants at every depth are added as items directly under the same level node.
            // Example: checked A with child B and grandchild C, in mode 2, gives a level whose
            // items are A, B and C.
            foreach (DataRow row in childs.Rows)
            {
                CreateSubNode(node, row);
                if (mode == 1)
                {
                    // In mode 1, each child also gets its own level built the same way, unless its
                    // link is already in mainLevel. The filter is set again afterwards because
                    // that call changes it.
                    AddElementsSourceDS(dv, row["link"].ToString(), mode, mainLevel);
                }
                dv.RowFilter = String.Format("link_self={0}", row["link"]);
                AddElementsChildRecusrs(dv, dv.ToTable(), node, mode, mainLevel);
            }

        }

        private void GetSqueryDataElements(string code)
        {
            // The common and system controls are saved before the parameters are built from their
            // values in ReplaceValue.
            SaveCommonControls();
            SaveSystemControls();
            string squeryDataElements = m_selectedTypeHS.SqueryDataElements;
            string tempTableParam = "#PrintOldDoc";
            string storedProcedureName = string.Empty;
            SerializableStringDictionary squeryParams = new SerializableStringDictionary();
            // Double spaces are reduced once and spaces around '=' are removed, so that each
            // name=value pair becomes one token. Example: "exec GetItems @a = 'x', @b=@Date" gives
            // the tokens exec, GetItems, @a='x' and @b=@Date.
            squeryDataElements = squeryDataElements.Replace("  ", " ").Replace(" =", "=").Replace("= ", "=").Trim();
            string[] sqlParams = squeryDataElements.Split(new[] { " ", "," }, StringSplitOptions.RemoveEmptyEntries);
            if (String.IsNullOrEmpty(tempTableParam))
                tempTableParam = "#PrintOldDoc";

            foreach (string param in sqlParams)
            {
                if (param.ToLower() == "exec" || param.ToLower() == "execute")
                {
                    continue;
                }

                // The first token that is not exec or execute is the procedure name. It gets a
                // "dbo." prefix unless it already has one (case-insensitive), so the example gives
                // dbo.GetItems.
                if (String.IsNullOrEmpty(storedProcedureName))
                {
                    storedProcedureName = param.ToLower().StartsWith("dbo.") ? param : "dbo." + param;
                }
                else
                {
                    // A later token is kept only when it splits into exactly a name and a value.
                    // The '@' is removed from the name. Quotes and commas are removed from the
                    // value, and the [m.TempTable] placeholder is replaced with the temp table
                    // name. Example: @a='x' gives a = x.
                    var parametr = param.Split(new[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                    if (parametr.Length == 2 && !String.IsNullOrEmpty(tempTableParam))
                    {
                        string value = parametr[1].Replace("'", "").Replace(",", "").Replace("[m.TempTable]", tempTableParam);
                        squeryParams.Add(parametr[0].Replace("@", ""), ReplaceValue(value));
                    }
                }
            }
            // The dictionary shows only the check column, labelled M, and the name column. The
            // event carries the procedure and its parameters so the handler can load the
            // hierarchical selection items.
            var visibleColumns = new Dictionary<string, string> { { "CHECKED", "M" }, { "NAME", "Наименование" } };
            var reportDictEventArgs = new ReportDictEventArgs
            {
                Code = code,
                OutcomeInfo = (ReportOutcomeInfo)OutcomeInfo,
                VisibleColumns = visibleColumns,
                SPName = storedProcedureName,
                SPParams = squeryParams,
                DictionaryName = "Элементы иерархического отбора",
                LoadText = "Загрузка элементов иерархического отбора"
            };

            if (GetReportDict != null)
                GetReportDict(this, reportDictEventArgs);
        }

        private object ReplaceValue(object repValue)
        {
            // Only values that start with '@' are looked up; any other value is returned
            // unchanged. The name after '@' is compared case-insensitively.
            if (repValue.ToString().StartsWith("@"))
            {
                var value = repValue.ToString().Substring(1);

                // The common controls are searched first, then trees, then selections. The first
                // match wins, and a name with no match is returned as given, '@' included.
                foreach (var var in m_reportControls.CommonControls())
                {
                    if (var.Code.ToUpper() == value.ToUpper())
                    {
                        switch (var.ControlType)
                        {
                            case "DATEBOX":
                                DateTime date;
                                // If parsing fails, TryParse leaves DateTime.MinValue, and that
                                // value is returned.
                                DateTime.TryParse(var.Value, out date);
                                return date; 
                            case "CHECKBOX":
                                // A check box gives 1 when its value is "Вкл.", otherwise 0.
                                return var.Value == "Вкл." ? 1 : 0;
                            case "COMBOBOX":
                            case "OPTIONGROUP":
                                // Combo boxes and option groups give the zero-based position of
                                // their value in the comma-separated Source list. Example: Source
                                // "Day, Week, Month" with value "Week" gives 1. A value not in the
                                // list gives 0.
                                string[] source = var.Source.Split(new[] {","}, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < source.Length; i++)
                                {
                                    if (source[i].Trim() == var.Value.Trim())
                                    {
                                        return i;
                                    }
                                }
                                return 0;
                            default:
                                return var.Value;
                        }
                    }
                }
                foreach (var tree in m_reportControls.Trees())
                {
                    if (tree.Code.ToUpper() == value.ToUpper())
                    {
                        // A tree control passes its selected link.
                        return tree.Link;
                    }
                }
                foreach (var act in m_reportControls.Otbors())
                {
                    if (act.Code.ToUpper() == value.ToUpper())
                    {
                        // A checked selection gives its user query when it has selected links,
                        // otherwise 0. One that is only base-checked gives its Link when
                        // BaseSelectedLinks is set, otherwise 0.
                        if (act.Check)
                        {
                            return act.IsSelectedLinks ? act.SelectedUserSquery : 0;
                        }
                        else if (act.BaseCheck)
                        {
                            return (act.BaseSelectedLinks && act.BaseCheck) ? act.Link : 0;
                        }
                        return 0;
                    }
                }
            }
            return repValue;
        }
        private void KmAddElemHowLevel(Object sender, EventArgs e)
        {
        } //Добавить элемент как уровень
        private void KmCollapseAll(Object sender, EventArgs e)
        {
            m_treeHS.CollapseAll();
        } //Свернуть все
        private void KmExpandAll(Object sender, EventArgs e)
        {
            m_treeHS.ExpandAll();
        } //Развернуть все
        private void KmClearAllLevel(Object sender, EventArgs e)
        {
            // Root levels are removed after confirmation, and each removal is recorded as a delete
            // through AccumulateTreeChanges.
            if (ChooseBox.Show("Вы действительно хотите удалить все элементы и уровни?", "Удаление", ChooseBoxButtons.YesNo, ChooseIcons.Question) == ChooseBoxDialogResult.Yes)
            {
                while (m_treeHS.Nodes.Count != 0)
                {
                    foreach (MonoTreeNode node in m_treeHS.Nodes)
                    {
                        m_treeHS.Nodes.Remove(node);
                        AccumulateTreeChanges(node, DocumentReportEnum.TreeMode.Delete);
                    }
                }
            }
        } //Очистить все уровни
        private void KmUpMostLevel(Object sender, EventArgs e)
        {
        } //Поднять крайний уровень
        private void KmUpLevel(Object sender, EventArgs e)
        {
        } //Поднять уровень
        private void KmDownLevel(Object sender, EventArgs e)
        {
        } //Опустить уровень
        private void KmDownMostLevel(Object sender, EventArgs e)
        {
        } //Опустить крайний уровень
        private void KmRename(Object sender, EventArgs e)
        {
        } //Переименовать

        private void KmMoveItem(Object sender, EventArgs e)//Перенести
        {
            var nodes = m_treeHS.Nodes.Cast<MonoTreeNode>().ToDictionary(node => node.Key, node => (object)node.Text);

            if (nodes.Count > 1)
            {
            }
        }
        private void KmCopyItem(Object sender, EventArgs e) //Копировать
        {
            var nodes = m_treeHS.Nodes.Cast<MonoTreeNode>().ToDictionary(node => node.Key, node => (object)node.Text);

            if (nodes.Count > 1)
            {
            }
        }
        private void KmInvert(Object sender, EventArgs e)
        {
        } //Инвертировать
        private void KmDelete(Object sender, EventArgs e)
        {
        } //Удалить

        private void m_treeHS_DragOver(object sender, MonoDragEventArgs e)
        {
            
        }

        private void m_treeHS_DragDrop(object sender, MonoDragEventArgs e)
        {
        }

        private INavigationItem GetNodeItem(MonoTreeNode node)
        {
            // A node's tag holds either a NavigationItem or a tree node wrapping one; any other
            // tag type makes the cast throw.
            var result = node.Tag is NavigationItem ? (NavigationItem)node.Tag : ((INode<INavigationItem>)node.Tag).Data;
            return result;
        }

        private void AccumulateTreeChanges(MonoTreeNode node, DocumentReportEnum.TreeMode treeMode)
        {
            // Both the stored change and the node's mark come from this item, so edits made to it
            // here reach the pending changes.
            var nodeItem = GetNodeItem(node);
            // For inserts, moves and deletes, a root level's mark is set to its position plus one;
            // for example, the third root (Index 2) gets "3". Updates keep the mark they were
            // given, as in RefreshOrders.
            if (node.Parent == null && treeMode != DocumentReportEnum.TreeMode.Update)
            {
                //Для корневых элеменов всегда необходимо пересчитать order (mark)
                nodeItem.Mark = String.Format("{0}", node.Index.ToString().ConvertToInt() + 1);

            }
            switch (treeMode)
            {
                // A negative link belongs to an item not yet saved. Its pending entry is removed
                // instead of recording a delete, together with pending items whose SelfLink points
                // to it. Only direct children are matched this way.
                case DocumentReportEnum.TreeMode.Delete:
                    // Если узел или группа новый, то удаляем его из массива
                    if (Convert.ToInt32(nodeItem.Link) < 0 && m_treeChanges.ContainsKey(nodeItem.Link))
                    {
                        m_treeChanges.Remove(nodeItem.Link);

                        // Удаляются новые дочерние элементы.
                        foreach (var newNodeKey in m_treeChanges.Keys.ToArray())
                        {
                            if (((NavigationItem)m_treeChanges[newNodeKey]).SelfLink == nodeItem.Link)
                            {
                                m_treeChanges.Remove(newNodeKey);
                            }
                        }

                        SelectNode(node);
                        return;
                    }
                    // Items that are already saved are kept in the changes with AccessBase -2,
                    // which is how this code marks a delete for the save.
                    nodeItem.AccessBase = -2;
                    break;
                case DocumentReportEnum.TreeMode.Move:
                    //Установка уровня
                    if (node.Parent != null)
                    {
                        // After a move, SelfLink is set from the node's new parent, so the pending
                        // change records the new level.
                        INavigationItem parentNodeItem = GetNodeItem(node.Parent);
                        if (parentNodeItem != null)
                        {
                            nodeItem.SelfLink = parentNodeItem.Link;
                        }
                    }
                    break;
            }

            // Changes are keyed by link. Repeated changes to one item replace its entry instead of
            // adding another, and the ordered dictionary keeps the item's first position.
            if (m_treeChanges.ContainsKey(nodeItem.Link))
            {
                m_treeChanges[nodeItem.Link] = nodeItem;
            }
            else
            {
                m_treeChanges.Add(nodeItem.Link, nodeItem);
            }

            SelectNode(node);
        }

        public void AddedItems(List<string> nameItems, bool addItemsAsLevel)
        {
            // In level mode the first name becomes the level text and is also added as an item.
            // Example: ["A","B"] gives a level "A" containing A and B. An empty list does nothing.
            if (nameItems.Count > 0)
            {
                AddedItems(addItemsAsLevel ? nameItems[0] : null, nameItems);
            }
        }

        public void AddedItems(string textCreateParent, List<string> nameItems)
        {
            if (!String.IsNullOrEmpty(textCreateParent))
            {
                // In level mode, all names go under one new root level that carries the given
                // text.
                MonoTreeNode parentNode = CreateParentNode(null, textCreateParent);
                // Each name becomes an item of the new level, and the level is expanded so the
                // items are visible.
                foreach (string name in nameItems)
                {
                    CreateSubNode(parentNode, name);
                }
                parentNode.Expanded = true;
            }
            else if (m_currentTreeNode != null)
            {
                // Without level text, names go under the current level, and nothing is added when
                // no level is selected.
                foreach (string name in nameItems)
                {
                    CreateSubNode(m_currentTreeNode, name);
                }
            }
        }

        public void MoveItems(string linkItems, DocumentReportEnum.TreeMode treeMode)
        {
        }

        private void CopyNode(MonoTreeNode parentNode, MonoTreeNode node)
        {
            // The copy gets a new node with the same name, so it has its own link, while the
            // source item stays where it is.
            var nodeItem = GetNodeItem(node);
            var parentNodeItem = GetNodeItem(parentNode);

            // Создаем копию записи
            var newNode = CreateNode(nodeItem.Name, true);
            var newNavItem = newNode.Tag as NavigationItem;
            // The code, plugin name and parent link are copied only when the new tag is a
            // NavigationItem directly.
            if (newNavItem != null)
            {
                newNavItem.Code = nodeItem.Code;
                newNavItem.PluginNameWeb = nodeItem.PluginNameWeb;
                newNavItem.SelfLink = parentNodeItem.Link;
            }
            // The copy is attached before it is recorded, so it is not treated as a root level.
            parentNode.Nodes.Add(newNode);
            AccumulateTreeChanges(newNode, DocumentReportEnum.TreeMode.Insert);
        }

        public void SavedTree(DocumentReportEnum.OperationMode operationMode)
        {
            // Runs after a save: the new-element counter returns to -1 and pending changes are
            // cleared. This happens even when no variant is selected, in which case nothing else
            // follows.
            m_idNewElement = -1;
            m_treeChanges = new OrderedDictionary<string, object>();
            if (m_selectedTypeHS == null) return;
            var reportArgs = new ReportEventArgs(OutcomeInfo)
            {
                LinkBaseVariant = m_selectedTypeHS.Link,
                LinkVariant = m_selectedTypeHS.SelectedLink,
                LinkState = m_selectedTypeHS.LinkState,
                LinkSave = m_selectedTypeHS.LinkForSave,
                Name = m_selectedTypeHS.SelectedName,
                NameVariantMode = m_selectedTypeHS.Name,
                Owner = m_reportControls.UserID(),
                OperationMode = DocumentReportEnum.OperationMode.Edit,
                VariantMode = DocumentReportEnum.VariantMode.Element
            };
            switch (operationMode)
            {
                // For editing, a view event is raised for the element variant of the selected
                // report. Its identifier carries the base, state and save links and the system
                // flag.
                case DocumentReportEnum.OperationMode.Edit:
                    reportArgs.OperationMode = DocumentReportEnum.OperationMode.Edit;
                    var outcomeInfo = (ReportOutcomeInfo) OutcomeInfo;
                    var viewEvent = new SelectingViewEventArgs.Builder(OutcomeInfo, DocumentReportEnum.VariantMode.Element.ToString(), reportArgs)
                            .OutcomeIdentifier(new ReportVariantIdentifier(outcomeInfo.ObjectCode, outcomeInfo.LinkReport, reportArgs.LinkVariant, DocumentReportEnum.VariantMode.Element)
                            {
                                LinkBaseVariant = reportArgs.LinkBaseVariant,
                                LinkState = reportArgs.LinkState,
                                LinkTreeSave = reportArgs.LinkSave,
                                IsSystem = m_reportControls.IsSystem
                            }).Build();
                    FireViewEvent(viewEvent);
                    break;
                case DocumentReportEnum.OperationMode.Delete:
                    // The delete is passed on through OperationVariant only after the user
                    // confirms.
                    if (ChooseBox.Show("Вы действительно хотите удалить иерархический отбор?", "Удаление варианта иерархического отбора", ChooseBoxButtons.YesNo, ChooseIcons.Question) == ChooseBoxDialogResult.Yes)
                    {
                        reportArgs.OperationMode = DocumentReportEnum.OperationMode.Delete;
                        if (OperationVariant != null)
                        {
                            OperationVariant(this, reportArgs);
                        }
                    }
                    break;
            }
        }

        private void SaveTree(DocumentReportEnum.OperationMode operationMode)
        {
            //Документ изменен 
            if ((m_treeChanges != null) && (m_treeChanges.Count > 0))
            {
                m_reportControls.CurrentReportTree = m_selectedTypeHS;
                m_selectedTypeHS.Changes = m_treeChanges;

                int linkTreeSelected = m_selectedTypeHS.SelectedLink;

                // When the selected variant is the base variant itself, the state link is sent
                // instead.
                if (linkTreeSelected == m_selectedTypeHS.Link)
                    linkTreeSelected = m_selectedTypeHS.LinkState;

                if (OperationTree != null)
                {
                    OperationTree(this, new ReportTreeEventArgs(OutcomeInfo, DocumentReportEnum.TreeMode.Save)
                                            {
                                                LinkTreeVariant = linkTreeSelected,
                                                LinkTreeStateVariant = m_selectedTypeHS.LinkState,
                                                LinkForSave = m_selectedTypeHS.LinkForSave,
                                                TreeName = m_selectedTypeHS.Name,
                                                Changes = m_treeChanges,
                                                PostOperationMode = operationMode
                                            });
                }
            }
            else
            {
                SavedTree(operationMode);
            }
        }

        private void SaveTree()
        {
            //Документ изменен
            if ((m_treeChanges != null) && (m_treeChanges.Count > 0))
            {
                m_reportControls.CurrentReportTree = m_selectedTypeHS;
                m_selectedTypeHS.Changes = m_treeChanges;
            }
            else if (m_selectedTypeHS != null)
            {
               m_selectedTypeHS.Changes = null;
            }
        }

        #region Области событий

        private void gridGroupAndSort_DragDrop(object sender, MonoDragEventArgs e)
        {
            // Only the drop point is kept here.
            m_groupDragDropPoint = new Point(e.X, e.Y);
        }

        private void gridGroupAndSort_DragOver(object sender, MonoDragEventArgs e)
        {
            e.Effect = MonoDragDropEffects.Move;
        }

        private void gridGroupAndSort_CellChange(object sender, MonoCellEventArgs e)
        {
            var grid = (MonoGridControl)sender;
            // Only changes to the check column count. The group code and order are read from the
            // row's first two cells.
            if (e.Cell.Column != grid.Columns[COL_CHECK])
                return;

            var code = e.Cell.Row.Cells.All[0].Text;
            var order = e.Cell.Row.Cells.All[1].Text;
            AccumulateGroupChanges(null, code, order);
        }

        #region СОРТИРОВКА

        private void gridGroupAndSort_KeyPress(object sender, MonoKeyPressEventArgs e)
        {
            // The space bar switches the fourth cell of the active row between 0 and 1. A value of
            // "1" becomes 0, and anything else becomes 1.
            if (((MonoGridControl)sender).ActiveRow == null || e.KeyChar != ' ')
                return;
            ((MonoGridControl)sender).ActiveRow.Cells.All[3].Value = ((MonoGridControl)sender).ActiveRow.Cells.All[3].Value.ToString() == "1" ? 0 : 1;
        }

        /// <summary>Создание группы отбора</summary>
        private void CreateGroupOtbor()
        {
            // The selection button is shown only when the data source version is V1303 or later.
            if (ComplexVersions.IsGreaterOrEqual(ComplexVersions.Get(OutcomeInfo.DataSource), ComplexVersions.V1303))
            {
                VisibleButtonOtbor(true);
            }
            // The host container is reset and placed in the dynamic panel before the button and
            // listed controls are added.
            m_hostContainer.Reset();
            m_hostContainer.Fog();
            m_hostContainer.Unfog(); 
            AddControlToPanel(m_hostContainer, null);
            UltraPanelDynamic.AutoScroll = false;

            CreateButtonShotForm();
            m_panelControls.AddRange(m_listControls.ToArray());

            // The container is sized 50 pixels shorter than the panel, and the selection button
            // starts unchecked.
            m_hostContainer.Height = UltraPanelDynamic.Height - 50;
            CheckedButtonOtbor(false);
        }
    
        #endregion

        #endregion
    }
}
