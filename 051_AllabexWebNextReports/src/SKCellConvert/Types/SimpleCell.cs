namespace Allabex.SKCellConvert.Types
{
    /// <summary>
    /// Ячейка отчёта
    /// </summary>
    public class SimpleCell
    {
        /// <summary> Идентификатор системного поля ячейки (из SimpleBook.SystemFields), если ячейка его несёт </summary>
        public int? SystemFieldId { get; set; }
    }
}
