namespace Allabex.SMEV.DomainModels.Smev3.Adapter;

/// <summary>
/// Параметры обработки и отправки ответов
/// </summary>
public class SendResponseArgs : Smev3AdapterBaseArgs
{

}
