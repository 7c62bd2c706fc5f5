/*
 * Shows a list of GroupOption objects as a checkable, reorderable list, with a TreeView (check box
 * column and name column) on the left and Up/Down buttons on the right. The ListStore holds the
 * same objects as LGroups in the same order, so a row's path string is also its index in LGroups.
 * Toggling a check box flips Selected on that object. The buttons move an entry by swapping the
 * Name, Obj and Selected values of two neighbouring objects rather than reordering the store, then
 * move the selection with it. Each selection change decides which buttons are enabled, and that
 * keeps the swap index in range.
 */
using System;
using System.Collections.Generic;
using Gtk;

namespace Allabex.Core.MonoControls.ExplorerBar
{
    /// <summary>
    /// Набор группирующих объектов
    /// </summary>
    internal class CheckSet : HBox
    {
        /// <summary>
        /// VIEW
        /// </summary>
        private readonly TreeView m_treeView;

        /// <summary>
        /// Store
        /// </summary>
        private readonly ListStore m_listStore;

        /// <summary>
        /// Колонка в/из
        /// </summary>
        private readonly TreeViewColumn m_mColumn;

        /// <summary>
        /// Колонка в/из ячейка
        /// </summary>
        private readonly CellRendererToggle m_mCell;

        /// <summary>
        /// Колонка группы
        /// </summary>
        private readonly TreeViewColumn m_nameColumn;

        /// <summary>
        /// Колонка группы ячейка
        /// </summary>
        private readonly CellRendererText m_nameCell;

        /// <summary>
        /// Holds the list passed to the constructor. The buttons and the check box change its
        /// elements in place, so a caller holding the same list sees the new order and flags.
        /// </summary>
        private List<GroupOption> _mLGroups;

        internal List<GroupOption> LGroups
        {
            get { return _mLGroups; }
            private set { _mLGroups = value; }
        }

        /// <summary>
        /// Both buttons start insensitive. Only TreeViewSelectionChanged turns them on, once a row
        /// is selected.
        /// </summary>
        private readonly Button m_buttonUp;
        private readonly Button m_buttonDown;

        internal CheckSet(List<GroupOption> listGroups)
        {
            Spacing = 5;

            m_buttonUp = new Button
                             {
                                 Label = "Вверх",
                                 Sensitive = false,
                                 WidthRequest = 80,
                             };

            m_buttonUp.Pressed += ButtonUpPressed;

            m_buttonDown = new Button
                               {
                                   Label = "Вниз",
                                   Sensitive = false,
                                   WidthRequest = 80
                               };

            m_buttonDown.Pressed += ButtonDownPressed;

            LGroups = listGroups;

            m_treeView = new TreeView
                             {
                                 HeadersVisible = false
                             };

            // Рамка вокруг списка
            m_treeView.ExposeEvent += (a, b) =>
                                          {
                                              // Draws a 1-pixel gray frame on the bin window.
                                              // Width and height are reduced by 1 so the right and
                                              // bottom edges stay inside the drawable area: a
                                              // 200-pixel-wide allocation gives x from 0 to 199.
                                              using (var gc = new Gdk.GC((m_treeView.BinWindow)) { RgbFgColor = new Gdk.Color(100, 100, 100) })
                                              {
                                                  m_treeView.BinWindow.DrawRectangle(gc,
                                                                                     false,
                                                                                     0,
                                                                                     0,
                                                                                     m_treeView.Allocation.Width - 1,
                                                                                     m_treeView.Allocation.Height - 1);
                                              }
                                          };


            m_treeView.Selection.Changed += TreeViewSelectionChanged;

            // Колонка вкл/автовыкл ---------------------------
            m_mColumn = new TreeViewColumn();
            // The Activatable mode lets a click on the check box raise Toggled, which is handled
            // by CellToggled.
            m_mCell = new CellRendererToggle { Mode = CellRendererMode.Activatable };
            m_mCell.Toggled += CellToggled;
            m_mColumn.PackStart(m_mCell, true);

            // Колонка группы ---------------------------
            m_nameColumn = new TreeViewColumn();
            m_nameCell = new CellRendererText();
            m_nameColumn.PackStart(m_nameCell, true);

            // Создаем list store 
            m_listStore = new ListStore(typeof(GroupOption));

            // Добавляем строки
            foreach (var group in listGroups)
            {
                // Each store row holds the GroupOption reference itself. RenderM and RenderName
                // read its fields when the row is drawn, so a field change shows after the next
                // redraw without touching the store.
                m_listStore.AppendValues(group);
            }

            // Задаем рендер для колонок
            m_mColumn.SetCellDataFunc(m_mCell, RenderM);
            m_nameColumn.SetCellDataFunc(m_nameCell, RenderName);

            // Задаем модель
            m_treeView.Model = m_listStore;

            m_treeView.AppendColumn(m_mColumn);
            m_treeView.AppendColumn(m_nameColumn);

            Add(m_treeView);



            // Кнопки для перемещения
            var buttons = new VBox
                              {
                                  WidthRequest = 80,
                                  Spacing = 5,
                              };
            // The buttons are packed with Expand off, and the spacer is added with default
            // packing, so it takes the leftover height and the buttons stay at the top.
            var spacer = new EventBox();

            buttons.Add(m_buttonUp);
            ((Box.BoxChild)buttons[m_buttonUp]).Expand = false;
            ((Box.BoxChild)buttons[m_buttonUp]).Fill = false;
            buttons.Add(m_buttonDown);
            ((Box.BoxChild)buttons[m_buttonDown]).Expand = false;
            ((Box.BoxChild)buttons[m_buttonDown]).Fill = false;
            buttons.Add(spacer);

            // The button column does not expand, so extra width goes to the tree view.
            Add(buttons);
            ((Box.BoxChild)this[buttons]).Expand = false;
            ((Box.BoxChild)this[buttons]).Fill = false;
        }

        /// <summary>
        /// Example with three rows and row 1 selected: the values of LGroups[1] and LGroups[2] are
        /// swapped, then the selection moves to path "2".
        /// </summary>
        private void ButtonDownPressed(object sender, System.EventArgs e)
        {

            var selection = m_treeView.Selection;
            TreeIter iter;
            TreeModel model;
            selection.GetSelected(out model, out iter);

            var row = (GroupOption)model.GetValue(iter, 0);
            if (row == null) return;

            // In a flat ListStore the path string is just the row number, for example "2", so
            // Convert.ToInt32 gives the LGroups index.
            var pathString = model.GetStringFromIter(iter);
            var itemIndex = Convert.ToInt32(pathString);

            // itemIndex + 1 stays in range because the Down button is disabled on the last row.
            var changeItem = LGroups[itemIndex + 1];

            var selectedName = row.Name;
            var selectedSelected = row.Selected;
            var selectedObj = row.Obj;


            // The two objects stay at their places in the list and the store; only their Name, Obj
            // and Selected values are exchanged.
            row.Name = changeItem.Name;
            row.Obj = changeItem.Obj;
            row.Selected = changeItem.Selected;

            changeItem.Name = selectedName;
            changeItem.Obj = selectedObj;
            changeItem.Selected = selectedSelected;

            // Selecting the neighbour row raises TreeViewSelectionChanged again, which sets the
            // buttons for the new index.
            m_treeView.Selection.UnselectIter(iter);
            model.GetIterFromString(out iter, (itemIndex + 1).ToString());
            m_treeView.Selection.SelectIter(iter);

            // The store itself did not change, so no row-changed signal fires; the redraw makes
            // the data functions show the swapped values.
            m_treeView.QueueDraw();

        }


        /// <summary>
        /// Works like ButtonDownPressed but toward the top. Up is disabled at index 0, so itemIndex
        /// - 1 is never negative.
        /// </summary>
        private void ButtonUpPressed(object sender, System.EventArgs e)
        {

            var selection = m_treeView.Selection;
            TreeIter iter;
            TreeModel model;
            selection.GetSelected(out model, out iter);

            var row = (GroupOption)model.GetValue(iter, 0);
            if (row == null) return;

            var pathString = model.GetStringFromIter(iter);
            var itemIndex = Convert.ToInt32(pathString);

            var changeItem = LGroups[itemIndex - 1];

            var selectedName = row.Name;
            var selectedSelected = row.Selected;
            var selectedObj = row.Obj;


            row.Name = changeItem.Name;
            row.Selected = changeItem.Selected;
            row.Obj = changeItem.Obj;

            changeItem.Name = selectedName;
            changeItem.Selected = selectedSelected;
            changeItem.Obj = selectedObj;

            m_treeView.Selection.UnselectIter(iter);
            model.GetIterFromString(out iter, (itemIndex - 1).ToString());
            m_treeView.Selection.SelectIter(iter);

            m_treeView.QueueDraw();
        }


        /// <summary>
        /// Выделили строку
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewSelectionChanged(object sender, System.EventArgs e)
        {
            var selection = (TreeSelection)sender;

            TreeIter iter;
            TreeModel model;
            selection.GetSelected(out model, out iter);

            var row = (GroupOption)model.GetValue(iter, 0);
            if (row != null)
            {
                var pathString = model.GetStringFromIter(iter);
                var itemIndex = Convert.ToInt32(pathString);


                // With three rows: index 0 enables only Down, index 1 enables both, and index 2
                // enables only Up. A single row enables neither.
                if (itemIndex == LGroups.Count - 1)
                {
                    if (itemIndex == 0)
                    {
                        m_buttonUp.Sensitive = m_buttonDown.Sensitive = false;
                    }
                    else
                    {
                        m_buttonUp.Sensitive = true;
                        m_buttonDown.Sensitive = false;
                    }
                }
                else
                {
                    if (itemIndex == 0)
                    {
                        m_buttonUp.Sensitive = false;
                        m_buttonDown.Sensitive = true;
                    }
                    else
                    {
                        m_buttonUp.Sensitive = m_buttonDown.Sensitive = true;
                    }
                }
            }
            else
            {
                // When no row is selected both buttons are off.
                m_buttonUp.Sensitive = m_buttonDown.Sensitive = false;
            }
        }

        /// <summary>
        /// Переключаем автовыкл объекта
        /// </summary>
        /// <param name="o"></param>
        /// <param name="args"></param>
        private void CellToggled(object o, ToggledArgs args)
        {
            // The view has no filter or sort model, so the renderer's path can be used on
            // m_listStore directly.
            TreeIter iter;
            m_listStore.GetIter(out iter, new TreePath(args.Path));

            var row = (GroupOption)m_listStore.GetValue(iter, 0);
            row.Selected = !row.Selected;
        }

        #region Рендер

        /// <summary>
        /// Sets the check box from Selected each time the row is drawn. This is how CellToggled's
        /// change becomes visible.
        /// </summary>
        private static void RenderM(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
        {
            var row = (GroupOption)model.GetValue(iter, 0);
            ((CellRendererToggle)cell).Active = row.Selected;
        }

        private static void RenderName(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
        {
            var row = (GroupOption)model.GetValue(iter, 0);
            ((CellRendererText)cell).Text = row.Name;
        }
        #endregion
    }
}
