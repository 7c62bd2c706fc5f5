namespace Allabex.WebNext.GZ.Models.GridImport;

/// <summary>
/// Данные для импортирования строк
/// </summary>
public interface IImportData
{
    /// <summary> Фабрика для создания строк </summary>
    object CreateNewRow();

    /// <summary> Установка данных в строку </summary>
    void SetValueInRow(object row, string columnName, object? value);

    /// <summary> Добавляет строку в данные </summary>
    void AddRow(object row);
}
