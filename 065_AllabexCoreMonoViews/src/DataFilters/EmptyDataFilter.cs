using System;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;

namespace Allabex.Core.MonoViews.DataFilters
{
    /// <summary>
    /// Фильтр, преобразующий значение null в пустую строку
    /// </summary>
    public class EmptyDataFilter : IEditorDataFilter
    {
        /// <summary>
        /// Matched against the cell's column key ignoring case under the invariant culture.
        /// </summary>
        string m_columnName;

        /// <summary>
        /// Фильтр, преобразующий значение null в пустую строку
        /// </summary>
        /// <param name="columnName">Имя колонки</param>
        public EmptyDataFilter(string columnName)
        {
            m_columnName = columnName;
        }

        #region IEditorDataFilter Members

        /// <summary>
        /// Выполняет преобразование
        /// </summary>
        /// <param name="args">Параметры преобразования</param>
        public object Convert(EditorDataFilterConvertArgs args)
        {
            // Only values leaving the editor are replaced; values coming in pass through
            // unchanged.
            if (args.Direction == MonoConversionDirection.Egress)
            {
                var cell = args.Context as MonoGridCell;
                // As the summary says, a null value of the named column becomes an empty string;
                // other values are returned as is.
                if (cell != null && args.Value == null && cell.Column.Key.Equals(m_columnName, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Marks the conversion as done so the returned empty string is used in place
                    // of the value.
                    args.Handled = true;
                    return string.Empty;
                }
            }
            return args.Value;
        }

        #endregion
    }
}
