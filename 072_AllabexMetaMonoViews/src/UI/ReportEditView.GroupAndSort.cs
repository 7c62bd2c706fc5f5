/*
 * Keeps the report's group-and-sort grid in order and records its edits until they are saved.
 * Double-clicking a row toggles its check mark through CheckCell, which records the new state and
 * may move the row next to the block of checked rows at the top. GroupMoveItem then renumbers
 * ORDERS to match the table order. AccumulateGroupChanges keeps one pending row per LINK in
 * m_groupChanges. SaveGroup passes those pending rows to OperationGroup, or calls SavedGroup
 * straight away when there are none; SavedGroup empties the pending table and raises a
 * save-selection or delete event for the first group.
 */
using Allabex.Core.ModalForms;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.DomainObjects.Report;
using Allabex.Meta.MonoViews.Utils;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;
using System;
using System.Data;
using System.Linq;
using Allabex.Core.Utils;

namespace Allabex.Meta.MonoViews.UI
{
    /// <summary>
    /// Предоставляет интерфейс для работы пользователя в качестве представления  для бизнес-объектов типа  Report
    /// </summary>
    public partial class ReportEditView : BaseDocumentEditView, IReportEditView
    {
        #region  Подготовка компонентов и их событий
        /// <summary>
        /// Перемещает элемент из строки в строку
        /// </summary>
        /// <param name="ugrOver"></param>
        /// <param name="ultraGrid"></param>
        /// <param name="selrow"></param>
        void GroupMoveItem(Core.MonoControls.Grid.MonoGridControl ultraGrid, MonoGridRow selrow, MonoGridRow ugrOver)
        {
            // A null target row means there is nowhere to move, so neither the table order nor
            // ORDERS is touched.
            if (ugrOver != null)
            {
                DataTable table = (DataTable)ultraGrid.DataSource;
                DataRow oldDataRow, newDataRow;
                oldDataRow = GridUtils.GetDataRow(selrow);
                newDataRow = GridUtils.GetDataRow(ugrOver);

                // The moved row is rebuilt as a new DataRow with the same values, because a
                // DataRow that has been removed cannot be inserted again as it is.
                DataRow newRow = table.NewRow();
                newRow.ItemArray = oldDataRow.ItemArray;

                // Index of the selected row when it sits above or on the target, otherwise that
                // index plus one; it is used only to test for zero below.
                int isDown = selrow.Index - ugrOver.Index <= 0 ? selrow.Index : selrow.Index + 1;
                int IndexInsert = table.Rows.IndexOf(newDataRow);
                // The move is skipped only when the target is the first table row and the selected
                // row is grid row 0 at or above it, which is the case of a row being moved onto
                // itself at the top. Because the old row is removed before the insert, a row
                // moving down lands after the target (from 1 to target 3, it ends at index 3), and
                // a row moving up lands before it.
                if (IndexInsert != 0 || isDown != 0)
                {

                    table.Rows.RemoveAt(table.Rows.IndexOf(oldDataRow));
                    table.Rows.InsertAt(newRow, IndexInsert);
                }
                //переоределим порядок между строками, как он получился в результате операции
                int counter = 0;
                foreach (DataRow dataRow in table.Rows)
                {
                    counter++;
                    // A row that has no ORDERS yet gets its position number silently; the test
                    // below then finds it equal, so the row is not recorded as changed.
                    if (Core.Utils.Utils.IsNullOrDBNull(dataRow["ORDERS"]))
                    {
                        dataRow["ORDERS"] = counter;
                    }
                    // Positions count from 1 in table order; after moving the row at 3 to 1, the
                    // rows that were at 1 and 2 become 2 and 3. Only rows whose number really
                    // changed are sent to the pending table.
                    if ((Convert.ToInt32(dataRow["ORDERS"]) != counter))
                    {
                        dataRow["ORDERS"] = counter;
                        AccumulateGroupChanges(dataRow, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Создаем таблицу изменений и добавляем изменяемые строки
        /// </summary>
        /// <param name="row"></param>
        /// <param name="link"></param>
        /// <param name="check"></param>
        private void AccumulateGroupChanges(DataRow row, string link, string check)
        {
            // The pending table is rebuilt whenever it is missing or empty. This covers the
            // column-less table that SavedGroup leaves behind, so the first change after a save
            // gets the grid's schema again.
            if ((m_groupChanges == null) || (m_groupChanges.Rows.Count == 0))
            {
                // Clone copies the grid table's columns only, not its rows.
                m_groupChanges = ((DataTable)m_gridGroupAndSort.DataSource).Clone();
            }
            
            DataRow[] findedRows;
            if (row == null)
            {
                int? orders = null;
                // The LINK value is placed into the filter exactly as given, with no quotes around
                // it.
                findedRows = m_groupChanges.Select(string.Format("LINK = {0}", link));
                if (findedRows.Length > 0)
                {
                    orders = Core.Utils.Utils.IsNullOrDBNull(findedRows[0]["ORDERS"]) ? (int?)null : Convert.ToInt32(findedRows[0]["ORDERS"]);
                    // Rows in the clone have never been accepted, so Delete removes them outright,
                    // and each LINK keeps at most one pending row.
                    findedRows[0].Delete();
                }
                DataRow newRow = m_groupChanges.NewRow();
                newRow["LINK"] = link;
                newRow["CHECKED"] = check;
                // An ORDERS value already recorded for this LINK by an earlier move is carried
                // over, so a later check toggle does not lose the new position.
                if (orders != null)
                {
                    newRow["ORDERS"] = orders;
                }
                m_groupChanges.Rows.Add(newRow);
            }
            else
            {
                // When a whole grid row is passed, which happens after renumbering, its earlier
                // pending entry is dropped and replaced by a full copy of all its columns.
                findedRows = m_groupChanges.Select(string.Format("LINK = {0}", row["LINK"]));
                if (findedRows.Length > 0)
                {
                    findedRows[0].Delete();
                }
                m_groupChanges.Rows.Add(row.ItemArray);
            }

        }

        /// <summary>
        /// Подключает обработчики гридов
        /// </summary>
        private void SubscribeGroupAndSort()
        {
            ((MonoControl)m_gridGroupAndSort).DragDrop -= gridGroupAndSort_DragDrop;
            ((MonoControl)m_gridGroupAndSort).DragDrop += gridGroupAndSort_DragDrop;
            ((MonoControl)m_gridGroupAndSort).DragOver -= gridGroupAndSort_DragOver;
            ((MonoControl)m_gridGroupAndSort).DragOver += gridGroupAndSort_DragOver;
            ((MonoControl)m_gridGroupAndSort).KeyPress -= gridGroupAndSort_KeyPress;
            ((MonoControl)m_gridGroupAndSort).KeyPress += gridGroupAndSort_KeyPress;
            // Each handler is detached before it is attached, so calling the subscription again
            // never makes a handler run twice.
            m_gridGroupAndSort.CellChange -= gridGroupAndSort_CellChange;
            m_gridGroupAndSort.CellChange += gridGroupAndSort_CellChange;
            m_gridGroupAndSort.DoubleClickRow -= m_gridGroupAndSort_DoubleClickRow;
            m_gridGroupAndSort.DoubleClickRow += m_gridGroupAndSort_DoubleClickRow;
            ((MonoGridControl)m_gridGroupAndSort).AfterRowActivate -= m_gridGroupAndSort_AfterRowActivate;
            ((MonoGridControl)m_gridGroupAndSort).AfterRowActivate += m_gridGroupAndSort_AfterRowActivate;

        }

        /// <summary>
        /// Отключает обработчики гридов
        /// </summary>
        private void  UnsubscribeEventsGroupAndSort()
        {
            if(m_gridGroupAndSort != null)
            {
                ((MonoControl)m_gridGroupAndSort).DragOver -= gridGroupAndSort_DragOver;
                ((MonoControl)m_gridGroupAndSort).DragDrop -= gridGroupAndSort_DragDrop;
                ((MonoControl)m_gridGroupAndSort).KeyPress -= gridGroupAndSort_KeyPress;
                m_gridGroupAndSort.CellChange -= gridGroupAndSort_CellChange;
                m_gridGroupAndSort.DoubleClickRow -= m_gridGroupAndSort_DoubleClickRow;
                ((MonoGridControl)m_gridGroupAndSort).AfterRowActivate -= m_gridGroupAndSort_AfterRowActivate;
                // The field is cleared after detaching, so a new grid must be assigned and
                // subscribed again before the group-and-sort handlers are used.
                m_gridGroupAndSort = null;
            }
        }
        /// <summary>
        /// Обработка события выбора активной строки
        /// </summary>
        private void m_gridGroupAndSort_AfterRowActivate(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Делаем установку флажка по двойному клику на ячейку
        /// </summary>
        private void m_gridGroupAndSort_DoubleClickRow(object sender, MonoDoubleClickRowEventArgs e)
        {
            // A double-click anywhere on a row toggles that row's check column and applies the
            // same reordering as a direct check.
            CheckCell(((MonoGridControl)sender), e.Row.Cells[COL_CHECK], true);
        }
        /// <summary>
        /// Сохраняет группу
        /// </summary>
        private void SaveGroup(DocumentReportEnum.OperationMode operationMode)
        {
            if (m_groupChanges.Rows.Count > 0)
            {
                // Only the first group returned by m_reportControls is used; its Link tells the
                // handler which group the changes belong to.
                Meta.DomainObjects.Report.ReportsGroup reportGroup = (Meta.DomainObjects.Report.ReportsGroup)m_reportControls.Groups().GetValue(0);
                if (OperationGroup != null && m_groupChanges.Rows.Count > 0)
                {
                    // The requested save or delete mode travels as PostOperationMode, while the
                    // event itself is raised in SuccessGroup mode.
                    OperationGroup(this, new ReportGroupEventArgs(OutcomeInfo, DocumentReportEnum.OperationMode.SuccessGroup)
                    {
                        Changes = m_groupChanges,
                        Link = reportGroup.Link,
                        PostOperationMode = operationMode
                    });
                }
            }
            else
            {
                // With nothing pending, the follow-up save or delete runs at once without raising
                // OperationGroup.
                SavedGroup(operationMode);
            }
        }
        /// <summary>
        /// Вызывается после выполнения операций с группой
        /// </summary>
        /// <param name="operationMode">режим операции после выполнения вызова</param>
        public void SavedGroup(DocumentReportEnum.OperationMode operationMode)
        {
            // The pending table is replaced with an empty one that has no columns;
            // AccumulateGroupChanges clones the grid schema into it again on the next change.
            m_groupChanges = new DataTable();
            if (m_reportControls.Groups().Length > 0)
            {
                Meta.DomainObjects.Report.ReportsGroup reportGroup = (Meta.DomainObjects.Report.ReportsGroup)m_reportControls.Groups().GetValue(0);
                ReportEventArgs args = new ReportEventArgs(OutcomeInfo)
                {
                    LinkBaseVariant = reportGroup.Link,
                    LinkState = reportGroup.LinkState,
                    LinkSave = reportGroup.Link,
                    NameVariantMode = reportGroup.Name,
                    Owner = m_reportControls.UserID(),
                    VariantMode = DocumentReportEnum.VariantMode.Group
                };
                switch (operationMode)
                {
                    case DocumentReportEnum.OperationMode.Save:
                        {
                            args.OperationMode = DocumentReportEnum.OperationMode.Save;


                            // The cast requires OutcomeInfo to be a ReportOutcomeInfo; the
                            // identifier built from it names this report and group in Group
                            // variant mode.
                            ReportOutcomeInfo curOutcomeInfo = ((ReportOutcomeInfo)OutcomeInfo);
                            Core.Views.Events.SelectingViewEventArgs selectingViewArgs =
                                new SelectingViewEventArgs.Builder(OutcomeInfo, DocumentReportEnum.VariantMode.Group.ToString(), args)
                                .OutcomeIdentifier(
                                    new ReportVariantIdentifier(curOutcomeInfo.ObjectCode, curOutcomeInfo.LinkReport, reportGroup.Link, DocumentReportEnum.VariantMode.Group)
                                    {
                                        LinkBaseVariant = reportGroup.Link,
                                        LinkState = reportGroup.LinkState,
                                        IsSystem = m_reportControls.IsSystem
                                    }
                                    )
                                .Build();
                            FireViewEvent(selectingViewArgs);
                            break;
                        }
                    case DocumentReportEnum.OperationMode.Delete:
                        {
                            // The delete request is raised only after the user confirms; any other
                            // answer, like any mode other than Save or Delete, does nothing.
                            if (ChooseBox.Show("Вы действительно хотите удалить группировку отбора?", "Удаление варианта группировки отбора", ChooseBoxButtons.Yes | ChooseBoxButtons.No, ChooseIcons.Error) == ChooseBoxDialogResult.Yes)
                            {
                                args.OperationMode = DocumentReportEnum.OperationMode.Delete;
                                if (OperationVariant != null)
                                {
                                    OperationVariant(this, args);
                                }
                            };
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Проставляем галку на ячейке
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="cell"></param>
        /// <param name="check"></param>
        private void CheckCell(Core.MonoControls.Grid.MonoGridControl grid, MonoGridCell cell, bool check)
        {
            if (cell.Value == null)
            {
                return;
            }
            // mark is the new state, the opposite of the current value: "1" becomes 0 and anything
            // else becomes 1.
            int mark = (cell.Value.ToString() == "1" ? 0 : 1);
            MonoGridRow ugrOver = m_gridGroupAndSort.Rows[0];
            // The scan runs from the bottom up to find the last checked row. It reads the clicked
            // cell before that cell is changed, so the clicked row still counts with its old
            // state.
            for (int I = m_gridGroupAndSort.Rows.Count - 1; I >= 0; I--)
            {
                if (m_gridGroupAndSort.Rows[I].Cells[COL_CHECK].Value.ToString() == "1")
                {
                    // When checking, the target is the row just after the checked block; when
                    // unchecking, it is the last checked row itself. For example, with rows 0 and
                    // 1 checked, checking row 3 targets row 2, and the row moves to index 2. With
                    // no checked rows, the target stays at row 0.
                    ugrOver = (I == m_gridGroupAndSort.Rows.Count - 1 ? m_gridGroupAndSort.Rows[I] : m_gridGroupAndSort.Rows[I + mark]);
                    break;
                }
            }
            if (check)
            {
                cell.Value = mark;
            }
            // LINK and CHECKED are taken from the first two cells of the row, and they are read
            // after the new value is set.
            string link = ((MonoGridCell)cell.Row.Cells.All[0]).Text;
            string check1 = ((MonoGridCell)cell.Row.Cells.All[1]).Text;
            AccumulateGroupChanges(null, link, check1);

            MonoGridRow selRow = cell.Row;
            // A newly checked row moves only if it sits below the target, so a row already inside
            // or above the block stays put. An unchecked row always moves: with rows 0 and 1
            // checked, unchecking row 0 moves it to index 1, just after the remaining checked row.
            if (selRow.Index > ugrOver.Index || mark == 0)
            {
                GroupMoveItem(m_gridGroupAndSort, selRow, ugrOver);
            }
        }

        private void CreateToolbar(ToolbarsManager manager)
        {
            ToolbarUtils.Configure(manager);

            CreateTool(manager, "btnMark", "Выделить", "galka", null);
            CreateTool(manager, "btnUnmark", "Снять выделение", "unmark", null);
            CreateTool(manager, "btnUp", "Вверх", "up", null);
            CreateTool(manager, "btnDown", "Вниз", "down", null);
        }

        private void CreateTool(ToolbarsManager manager, string code, string caption, string image, PopupMenuTool menuTool)
        {
            ButtonTool t = new ButtonTool(code);
            t.SharedProps.Caption = caption;
            t.SharedProps.ToolTipText = caption;
           
            // Every button goes onto the first toolbar of the manager, and its code is the key for
            // looking it up again.
            manager.Toolbars[0].Tools.Add(t);
            if (!string.IsNullOrEmpty(image))
            {
                // The image is looked up by its resource key after the button is added; an empty
                // key leaves the button without an image.
                manager.Toolbars[0].Tools[code].Image = ResourceProvider.LoadImage(image);
            }
        }


        #endregion
    }
}
