/*
 * Shows the rows of a DataView data source as a grid of suggestions for a text editor. Call
 * Initialize first: it sets the owning editor and the column named by CloseCode, which is used
 * both to filter rows and to read the chosen value. Set CursorPosition before InitializeGrid,
 * which filters by the editor text up to the cursor and then sizes the popup to its visible
 * columns and rows. GetSelection then returns the CloseCode cell of the active row.
 */
using System;
using System.Linq;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.Views.AutoComplete;
using System.Drawing;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.Utils;
using System.Data;
using System.Text.RegularExpressions;

namespace Allabex.Meta.MonoViews.KSControls
{
    public class KSAutoCompleteData : MonoGridControl
    {
        private const int MAX_COLUMN_WIDTH = 280;
        private const int SCROLL_WIDTH = 19;
        private const int FONT_DECREMENT_DELTA = 1;
        private const int POPUP_HEIGHT = 170;

        private MonoTextEditor _OwnerControl;
        public MonoTextEditor OwnerControl
        {
            get { return _OwnerControl; }
            private set { _OwnerControl = value; }
        } 

        private string _CloseCode;
        public string CloseCode
        {
            get { return _CloseCode; }
            private set { _CloseCode = value; }
        } 

        private int m_cursorPosition;
        public int CursorPosition
        {
            // Returns the stored value minus one, so FilterData takes one character fewer than the
            // stored position.
            get { return m_cursorPosition - 1; }
            set { m_cursorPosition = value; }
        }

        public void Initialize(MonoTextEditor ownerControl, string closeCode)
        {
            OwnerControl = ownerControl;
            CloseCode = closeCode;
        }

        /// <summary> Инициализирует список </summary>
        public void InitializeGrid(bool resetFilter)
        {
            FilterData(resetFilter);

            GridUtils.SetColumnProperties(this, false, true);

            GridUtils.Configure(this);

            Font = new Font(Font.Name, Font.Size - FONT_DECREMENT_DELTA);

            int width = 0;
            foreach (MonoGridColumn column in Columns)
            {
                if (column.Hidden)
                    continue;
                width += Math.Min(column.Width, MAX_COLUMN_WIDTH);
            }

            // Each row counts as 20 pixels, plus 3 for the border. For example, 10 rows give 203,
            // which exceeds 170, so the width gets the 19-pixel scrollbar allowance and the height
            // is capped at 170.
            int height = Rows.Count * 20 + 3;
            bool needScrollBar = height > POPUP_HEIGHT;

            Width = width + (needScrollBar ? SCROLL_WIDTH : 3);
            Height = Math.Min(POPUP_HEIGHT, height);
        }

        public string GetSelection()
        {
            return ActiveRow == null || string.IsNullOrEmpty(CloseCode) ?
                string.Empty : 
                ActiveRow.Cells[CloseCode].Text;
        }

        public void InsertText() { }

        public void PerformAction(AutoCompleteAction action) { }

        public void FilterData(bool resetFilter)
        {
            try
            {
                DataView view = (DataView)DataSource;
                // With a stored position of 4, this takes the first 3 characters. A negative or
                // too-large position throws, and the catch below logs it.
                string filterText = OwnerControl.Text.Substring(0, CursorPosition);

                // Doubles single quotes and wraps each square bracket in brackets, so the text
                // matches literally inside the LIKE pattern. For example, "a'b" becomes "a''b".
                filterText = Regex.Replace(filterText.Replace("'", "''"), @"[\[\]]", "[$0]");

                view.RowFilter = resetFilter 
                    ? string.Empty 
                    : string.Format("{0} like '%{1}%'", CloseCode, filterText);

                if (!FilteredDataIsEmpty())
                {
                    ActiveRow = Rows[0];
                    ActiveCell = Rows[0].Cells[0];
                }
            }
            catch (Exception ex)
            {
                ErrorHelper.LogError("Ошибка фильтрации автозаполнения.", ex);
            }
        }

        public bool FilteredDataIsEmpty()
        {
            return ((DataView)DataSource).Count <= 0;
        }
    }
}
