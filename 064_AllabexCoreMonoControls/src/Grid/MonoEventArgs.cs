using System;

namespace Allabex.Core.MonoControls.Grid
{
    /// <summary>
    /// Предоставляет данные для событий, вызываемых для ячейки грида.
    /// </summary>
    public class MonoCellEventArgs : EventArgs
    {
        /// <summary>
        /// Either cell alone or row and column are set, depending on which constructor ran.
        /// </summary>
        private MonoGridCell cell;
        private MonoGridColumn column;
        private MonoGridRow row;
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="MonoCellEventArgs"/>.
        /// </summary>
        /// <param name="cell">Аргумент ячейка грида.</param>
        public MonoCellEventArgs(MonoGridCell cell)
        {
            this.cell = cell;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="MonoCellEventArgs"/> класса.
        /// </summary>
        /// <param name="row">Аргумент строка.</param>
        /// <param name="column">Аргумент колонка.</param>
        internal MonoCellEventArgs(MonoGridRow row, MonoGridColumn column)
        {
            // The cell is not looked up here; Cell resolves it on first read.
            this.row = row;
            this.column = column;
        }

        /// <summary>
        /// Возвращает ячейку, представленную аргументом.
        /// </summary>
        public MonoGridCell Cell
        {
            get
            {
                // Если ячейки нет, но есть строка и колонка, возвращает ячейку на их пересечении.
                if (this.cell == null && this.row != null && this.column != null)
                    this.cell = this.row.Cells[this.column];
                // The looked-up cell is cached, so later reads return the same object even if the
                // row's cells change. If row or column is null, this stays null.
                return this.cell;
            }
        }
    }

    /// <summary>
    /// Предоставляет данные для событий, вызываемых для строки грида.
    /// </summary>
    public class MonoRowEventArgs : EventArgs
    {
        private MonoGridRow m_row;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="MonoRowEventArgs"/>.
        /// </summary>
        /// <param name="row">Аргумент строка.</param>
        public MonoRowEventArgs(MonoGridRow row)
        {
            // Stored without a null check, so Row may be null.
            this.m_row = row;
        }

        /// <summary>
        /// Возвращает строку, представленную аргументом.
        /// </summary>
        public MonoGridRow Row
        {
            get
            {
                return this.m_row;
            }
        }
    }

    /// <summary>
    /// Предоставляет данные для событий, вызываемых для колонки грида.
    /// </summary>
    public class MonoColumnEventArgs : EventArgs
    {
        private MonoGridColumn m_column;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="MonoColumnEventArgs"/>.
        /// </summary>
        /// <param name="column">Аргумент колонка.</param>
        public MonoColumnEventArgs(MonoGridColumn column)
        {
            // Stored without a null check, so Column may be null.
            this.m_column = column;
        }

        /// <summary>
        /// Возвращает колонка, представленную аргументом.
        /// </summary>
        public MonoGridColumn Column
        {
            get
            {
                return this.m_column;
            }
        }
    }
}
