/*
 * Shows a two-column detail list of chosen grid columns. Each row holds a MonoGridColumn; the
 * first column renders its header caption and the second renders that column's cell text in the
 * main grid's active row. Values are not stored but read by the cell data functions at draw time,
 * and the AfterRowActivate handler only queues a redraw, so the list follows the active row.
 * AddWatch appends a column once, and DeleteWatch removes the row at a tree path from both the
 * store and the tracking list.
 */
using System;
using System.Collections.Generic;
using Gtk;
using Allabex.Core.MonoControls.Grid.Renderers;
using Gdk;
using Color = Gdk.Color;

namespace Allabex.Core.MonoControls.Grid
{
    public class MonoDetalizedGrid : MonoControl
    {
        /// <summary>
        /// Mirrors the store's rows so that AddWatch can refuse duplicates.
        /// </summary>
        readonly List<MonoGridColumn> m_watchedColumns;

        public TreeViewColumn ColumnName;
        public TreeViewColumn ColumnValue;
        public ListStore Store;

        TreeView m_treeView;
        private readonly MonoGridControl m_mainGrid;

        public MonoDetalizedGrid(MonoGridControl mainGrid)
        {
            m_treeView = new TreeView();
            m_treeView.RulesHint = true;

            m_watchedColumns = new List<MonoGridColumn>();
            // Selection is cleared whenever the list loses focus.
            m_treeView.FocusOutEvent += (a, b) =>{ m_treeView.Selection.UnselectAll(); };
            
            // The model has one column, of type MonoGridColumn; the shown text comes from the cell
            // data functions.
            Store = new ListStore(new []{typeof(MonoGridColumn)});
            m_mainGrid = mainGrid;
            m_mainGrid.AfterRowActivate += MainGridActiveRowChanged;

            m_treeView.Model = Store;

            var renderer = new MonoTextCellRenderer(null);
            ColumnName = new TreeViewColumn("Наименование", renderer, new object[] { "markup", 0 }) { Resizable = true };
            
            ColumnName.SetCellDataFunc(renderer, RenderCellName);
            
            var renderer2 = new MonoTextCellRenderer(null);
            ColumnValue = new TreeViewColumn("Значение", renderer2, new object[] { "markup", 0 }) { Resizable = true };

            ColumnValue.SetCellDataFunc(renderer2, RenderCellValue);

            m_treeView.AppendColumn(ColumnName);
            m_treeView.AppendColumn(ColumnValue);

            base.Add(m_treeView);
        }

        void MainGridActiveRowChanged(object sender, EventArgs e)
        {
            m_treeView.QueueDraw();
        }

        static void RenderCellName(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
        {
            try
            {
                // Any failure while reading the row or its caption leaves the cell empty instead
                // of throwing during drawing.
                var gridColumn = (MonoGridColumn) model.GetValue(iter, 0);
                if (gridColumn != null)
                {
                    ((CellRendererText)cell).Text = gridColumn.Header.Caption;
                }
            }
            catch (Exception)
            {
                ((CellRendererText)cell).Text = string.Empty;
            }
        }

        void RenderCellValue(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
        {
            try
            {
                    var gridColumn = (MonoGridColumn)model.GetValue(iter, 0);
                    // Without an active row in the main grid, the value cell is blank.
                    if (gridColumn != null && m_mainGrid != null && m_mainGrid.ActiveRow != null)
                    {
                            ((CellRendererText)cell).Text = m_mainGrid.ActiveRow.Cells[gridColumn.Key].Text;
                    }
                    else
                    {
                            ((CellRendererText)cell).Text = string.Empty;
                    }
            }
            catch (Exception )
            {
                ((CellRendererText) cell).Text = string.Empty;
            }
        }

        public void AddWatch(MonoGridColumn column)
        {
            // A column that is already watched is ignored, so each one appears once.
            if (!m_watchedColumns.Contains(column))
            {
                m_watchedColumns.Add(column);
                Store.AppendValues(column);
                m_treeView.QueueDraw();
            }
        }

        public void DeleteWatch(TreeViewColumn column, TreePath path)
        {
            TreeIter iterator;
            // Removes the row from both the list and the store, so a later AddWatch can add the
            // same column again.
            Store.GetIter(out iterator, path);

            var colToDelete = (MonoGridColumn) Store.GetValue(iterator, 0);
            m_watchedColumns.Remove(colToDelete);
            Store.Remove(ref iterator);
            m_treeView.QueueDraw();
        }
    }
}
