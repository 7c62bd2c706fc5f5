namespace Allabex.SMEV.DomainModels.Smev3.Adapter;

/// <summary>
/// Результаты обработки закладки запросов/ответов
/// </summary>
public class ShowResponseResult
{
	/// <summary>
	/// Информации о требованиях СМЭВ3
	/// </summary>
	public List<Smev3RequestInfo>? Infos { get; set; }
}
