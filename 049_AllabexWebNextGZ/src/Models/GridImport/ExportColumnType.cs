namespace Allabex.WebNext.GZ.Models.GridImport;

/// <summary>
/// Тип данных колонки при выгрузке в Excell
/// </summary>
public enum ExportColumnType
{
    /// <summary>
    /// Текст
    /// </summary>
    String = 0,

    /// <summary>
    /// Число
    /// </summary>
    Number,

    /// <summary>
    /// Логическое
    /// </summary>
    Boolean,

    /// <summary>
    /// Дата
    /// </summary>
    Date,
}
