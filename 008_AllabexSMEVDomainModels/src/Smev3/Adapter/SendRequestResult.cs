namespace Allabex.SMEV.DomainModels.Smev3.Adapter;

/// <summary>
/// Результаты отправки запросов
/// </summary>
public class SendRequestResult
{
	/// <summary>
	/// Выходные данные, созданные закладкой запроса
	/// </summary>
	public List<Smev3OutData>? OutDatas { get; set; }
}
