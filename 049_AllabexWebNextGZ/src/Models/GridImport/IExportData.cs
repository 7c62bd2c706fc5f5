using System.Collections;

namespace Allabex.WebNext.GZ.Models.GridImport;

/// <summary>
/// Данные для экспортирования строк
/// </summary>
public interface IExportData
{
    /// <summary>
    /// Перечислитель данных
    /// </summary>
    IEnumerator Enumerator { get; }

    /// <summary>Получает данные из строки</summary>
    object? GetValueInRow(object row, string columnName);
}
