using Allabex.Core.Data;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter;

/// <summary>
/// Базовые параметры обработки и отправки
/// </summary>
public class Smev3AdapterBaseArgs
{
	/// <summary>
	/// Источник данных
	/// </summary>
	public DataSource? DataSource { get; set; }

	/// <summary>
	/// Код объекта проверки
	/// </summary>
	public string? ObjCode { get; set; }

	/// <summary>
	/// Ссылки результирующие
	/// </summary>
	public List<string>? Links { get; set; }

	/// <summary>
	/// Временный путь
	/// </summary>
	public string? TempPath { get; set; }
}
