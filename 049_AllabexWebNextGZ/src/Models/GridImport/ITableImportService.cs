using System.Text;

namespace Allabex.WebNext.GZ.Models.GridImport;

/// <summary>
/// Сервис импорта для таблицы
/// </summary>
public interface ITableImportService
{
	/// <summary>
	/// Заполняет таблицу значениями из потока
	/// </summary>
	/// <param name="table">Таблица. Структура</param>
	/// <param name="data">Данные</param>
	/// <param name="stream">Поток на чтение</param>
	/// <param name="skipFirstRow">Пропускать первую строку (заголовки)</param>
	/// <param name="errors">Выходная ошибка валидации</param>
	void FillTable(ExportTable table, IImportData data, Stream stream, bool skipFirstRow, StringBuilder errors);
}
