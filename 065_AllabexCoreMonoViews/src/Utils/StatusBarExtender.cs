/*
 * Shows a grid's row count in two named status bar panels, a total panel and a filter panel, each
 * created on first use at positions 0 and 1. The total panel is rewritten when setTotal is true or
 * its text is empty, optionally with the restricted suffix. Otherwise its old number is parsed
 * back and compared with the grid's current row count. The filter panel shows the displayed count
 * in bold dark red when the two differ, and is cleared when they match.
 */
using System.Drawing;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoViews.Forms;

namespace Allabex.Core.MonoViews.Utils
{
    public static class StatusBarExtender
    {
        private const string TotalRecordsTextBegin = "Количество записей: ";
        private const string RestrictedText = " (ограничено)";
        private const string TotalRecordsPanelName = "TotalRecords";
        private const string FilteredRecordsPanelName = "FilteredRecords";
        private const int TotalRecordsStatusIndex = 0;
        private const int FilteredRecordsStatusIndex = 1;

        public static void SetFilterStatusBar(this IMonoStatusBar statusBar, MonoGridControl ultraGrid, bool setTotal)
        {
            SetFilterStatusBar(statusBar, ultraGrid, setTotal, false);
        }

        public static void SetFilterStatusBar(this IMonoStatusBar statusBar, MonoGridControl ultraGrid, bool setTotal, bool restricted)
        {
            int totalRows = 0;
            // Getting the panel creates it if needed, and a new panel has empty text. So the first
            // call writes the total even when setTotal is false.
            if (setTotal || string.IsNullOrEmpty(TotalRecordsStatusPanel(statusBar).Text))
            {
                totalRows = ultraGrid.Rows.Count;
                string status = string.Format("{0}{1}", TotalRecordsTextBegin, totalRows);
                if (restricted)
                {
                    status += RestrictedText;
                    // Bold is set on the total panel only in the restricted case.
                    TotalRecordsStatusPanel(statusBar).Appearance.FontData.Bold = MonoDefaultableBoolean.True;
                }
                TotalRecordsStatusPanel(statusBar).Text = status;
            }

            bool needSetFilterMessage;
            int filteredRows = ultraGrid.Rows.Count;
            if (setTotal)
            {
                // With setTotal both counts come from the same Rows.Count, so they match and the
                // filter panel is cleared.
                needSetFilterMessage = totalRows != filteredRows;
            }
            else
            {
                // Reads the number back from the panel text, without the restricted suffix.
                string filteredRowsStr = TotalRecordsStatusPanel(statusBar).Text.Substring(TotalRecordsTextBegin.Length).Replace(RestrictedText, string.Empty);
                // For the text "Количество записей: 120 (ограничено)" the parsed string is "120".
                // If the grid now shows 45 rows the strings differ, and the filter message
                // appears.
                needSetFilterMessage = filteredRowsStr != filteredRows.ToString();
            }
            if (needSetFilterMessage)
            {
                FilteredRecordsStatusPanel(statusBar).Text = string.Format("Применен фильтр. Отображено: {0}", filteredRows);
                FilteredRecordsStatusPanel(statusBar).Appearance.ForeColor = Color.DarkRed;
                FilteredRecordsStatusPanel(statusBar).Appearance.FontData.Bold = MonoDefaultableBoolean.True;
            }
            else
            {
                FilteredRecordsStatusPanel(statusBar).Text = string.Empty;
            }
        }
        
        //метод для инициализации понели общего количества записей
        public static MonoStatusPanel TotalRecordsStatusPanel(IMonoStatusBar statusBar)   
        {
            // Looks the panel up by name, so repeated calls return the same panel. A new panel
            // springs to fill the free width and is placed first.
            MonoStatusPanel monoStatusPanel = statusBar.GetStatusPanel(TotalRecordsPanelName);
            if (monoStatusPanel == null)
            {
                monoStatusPanel = statusBar.AddStatusPanel(TotalRecordsPanelName, MonoPanelStyle.Default);
                monoStatusPanel.SizingMode = MonoPanelSizingMode.Spring;
                monoStatusPanel.WrapText = MonoDefaultableBoolean.False;
                statusBar.InsertStatusPanel(TotalRecordsStatusIndex, monoStatusPanel);
            }
            return monoStatusPanel;
        }

        //метод для инициализации понели фильтра
        public static MonoStatusPanel FilteredRecordsStatusPanel(IMonoStatusBar statusBar)
        {
            MonoStatusPanel monoStatusPanel = statusBar.GetStatusPanel(FilteredRecordsPanelName);
            if (monoStatusPanel == null)
            {
                monoStatusPanel = statusBar.AddStatusPanel(FilteredRecordsPanelName, MonoPanelStyle.Default);
                // This panel sizes to its own text and is placed second, right after the total
                // panel.
                monoStatusPanel.SizingMode = MonoPanelSizingMode.AutoSize;
                monoStatusPanel.WrapText = MonoDefaultableBoolean.False;
                statusBar.InsertStatusPanel(FilteredRecordsStatusIndex, monoStatusPanel);
            }
            return monoStatusPanel;
        }
    }
}
