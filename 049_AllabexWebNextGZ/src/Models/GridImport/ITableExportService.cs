namespace Allabex.WebNext.GZ.Models.GridImport;

/// <summary>
/// Сервис экспорта таблицы
/// </summary>
public interface ITableExportService
{
	/// <summary>
	/// Записывает таблицу в поток
	/// </summary>
	/// <param name="table">Таблица. Структура</param>
	/// <param name="data">Данные таблицы</param>
	/// <param name="stream">Поток записи</param>
	void WriteTable(ExportTable table, IExportData data, Stream stream);
}
