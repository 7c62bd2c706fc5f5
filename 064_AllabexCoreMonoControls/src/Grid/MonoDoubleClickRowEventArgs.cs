using System;

namespace Allabex.Core.MonoControls.Grid
{
    /// <summary>
    /// Предоставляет данные для события, вызываемого для строки грида.
    /// </summary>
    public class MonoDoubleClickRowEventArgs : EventArgs
    {
        private readonly MonoGridRow m_row;
        private readonly MonoRowArea m_rowArea;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="MonoDoubleClickRowEventArgs"/>.
        /// </summary>
        /// <param name="row">Строка грида.</param>
        /// <param name="rowArea">Область строки грида.</param>
        public MonoDoubleClickRowEventArgs(MonoGridRow row, MonoRowArea rowArea)
        {
            // Both checks run before any field is set, so a failed check leaves no half-built
            // argument object.
            MonoGridUtils.ValidateNull("row", row);
            // An undefined area value is rejected unless MonoRowArea is marked with Flags, in
            // which case any combination passes.
            MonoGridUtils.ValidateEnum("rowArea", typeof (MonoRowArea), rowArea);

            m_row = row;
            m_rowArea = rowArea;
        }

        /// <summary>
        /// Возвращает строку грида.
        /// </summary>
        public MonoGridRow Row
        {
            get { return m_row; }
        }

        /// <summary>
        /// Возвращает область строки грида.
        /// </summary>
        public MonoRowArea RowArea
        {
            get { return m_rowArea; }
        }
    }
}
