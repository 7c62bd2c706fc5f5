using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

namespace Allabex.SqlAdministrator.WinViews
{
    /// <summary>
    /// Helpers of the SQL administrator's windows: locking a window's controls while it works in the
    /// background, the icon of a navigator node on a dialog, grids saved for Excel, list search.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Enables every child control of the window.
        /// </summary>
        public static string[] SetChildsEnabled(this Control parent)
        {
            return SetChildsEnabled(parent, true, null);
        }

        public static string[] SetChildsEnabled(this Control parent, bool enabled)
        {
            return SetChildsEnabled(parent, enabled, null);
        }

        /// <summary>
        /// Enables or disables the child controls of <paramref name="parent"/>, leaving alone those named
        /// in <paramref name="skipControls"/>. Disabling returns the names of the controls that were
        /// disabled already, to skip when enabling again, so they stay disabled.
        /// </summary>
        public static string[] SetChildsEnabled(this Control parent, bool enabled, string[] skipControls)
        {
            var skip = new List<string>(skipControls ?? new string[0]);
            var alreadyDisabled = new List<string>();
            foreach (Control control in parent.Controls)
            {
                if (skip.Contains(control.Name))
                    continue;
                if (!enabled && !control.Enabled)
                {
                    alreadyDisabled.Add(control.Name);
                    continue;
                }
                control.Enabled = enabled;
            }
            parent.Cursor = enabled ? Cursors.Default : Cursors.WaitCursor;
            return alreadyDisabled.ToArray();
        }

        /// <summary>
        /// Gives the dialog the image of the navigator node it works on as its icon.
        /// </summary>
        public static void SetIconFormNode(Form form, object node)
        {
            var treeNode = node as UltraTreeNode;
            if (treeNode == null || !treeNode.Override.HasNodeAppearance)
                return;
            var image = treeNode.Override.NodeAppearance.Image as Bitmap;
            if (image != null)
                form.Icon = Icon.FromHandle(image.GetHicon());
        }

        /// <summary>
        /// The first item of the list with a column whose text contains <paramref name="text"/>
        /// (case ignored); null when none.
        /// </summary>
        public static ListViewItem ListViewItemFindBySubtext(ListView listView, string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            foreach (ListViewItem item in listView.Items)
                foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
                    if (subItem.Text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        return item;
            return null;
        }

        /// <summary>
        /// Asks for a file and saves the visible columns and rows of the grid there as an Excel
        /// workbook (XML spreadsheet).
        /// </summary>
        public static void SaveGridToExcel(this UltraGridBase grid)
        {
            using (var dialog = new SaveFileDialog { Filter = "Книга Excel (*.xls)|*.xls", FileName = "Список.xls" })
            {
                if (dialog.ShowDialog(grid.FindForm()) != DialogResult.OK)
                    return;
                SaveGridToExcel(grid, dialog.FileName);
            }
        }

        /// <summary>
        /// Saves the visible columns and rows of the grid to the file as an Excel workbook (XML spreadsheet).
        /// </summary>
        public static void SaveGridToExcel(UltraGridBase grid, string fileName)
        {
            var columns = new List<UltraGridColumn>();
            foreach (var column in grid.DisplayLayout.Bands[0].Columns)
                if (!column.Hidden)
                    columns.Add(column);
            columns.Sort((a, b) => a.Header.VisiblePosition.CompareTo(b.Header.VisiblePosition));

            var xml = new StringBuilder();
            xml.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            xml.AppendLine("<?mso-application progid=\"Excel.Sheet\"?>");
            xml.AppendLine("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">");
            xml.AppendLine("<Worksheet ss:Name=\"Лист1\"><Table>");
            xml.Append("<Row>");
            foreach (var column in columns)
                xml.AppendFormat("<Cell><Data ss:Type=\"String\">{0}</Data></Cell>", SecurityElement.Escape(column.Header.Caption));
            xml.AppendLine("</Row>");
            foreach (var row in grid.Rows)
            {
                if (row.Hidden)
                    continue;
                xml.Append("<Row>");
                foreach (var column in columns)
                {
                    var value = row.Cells[column.Index].Value;
                    var number = value is int || value is long || value is short || value is decimal || value is double || value is float || value is byte;
                    xml.AppendFormat("<Cell><Data ss:Type=\"{0}\">{1}</Data></Cell>", number ? "Number" : "String",
                        SecurityElement.Escape(number ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : row.Cells[column.Index].Text));
                }
                xml.AppendLine("</Row>");
            }
            xml.AppendLine("</Table></Worksheet></Workbook>");
            File.WriteAllText(fileName, xml.ToString(), Encoding.UTF8);
        }
    }
}
