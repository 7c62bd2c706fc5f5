namespace Allabex.SMEV.DomainModels.Smev3.Adapter;

/// <summary>
/// Параметры обработки закладки запросов/ответов
/// </summary>
public class ShowResponseArgs : Smev3AdapterBaseArgs
{
	/// <summary>
	/// Nullable, so a missing link stays distinct from zero; the meaning of the value is not
	/// defined here.
	/// </summary>
	public int? LinkInResponse { get; set; }

	public ShowResponseMode ShowResponseMode { get; set; }

	public bool GetResponseArch { get; set; }
}
