namespace Allabex.SMEV.DomainModels.Smev3.Adapter;

/// <summary>
/// Результаты отправки ответов
/// </summary>
public class SendResponseResult
{
	/// <summary>
	/// Выходные данные, созданные закладкой ответа
	/// </summary>
	public List<Smev3OutRespData>? OutDatas { get; set; }
}
