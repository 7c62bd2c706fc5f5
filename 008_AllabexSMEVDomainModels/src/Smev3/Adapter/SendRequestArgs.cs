namespace Allabex.SMEV.DomainModels.Smev3.Adapter;

/// <summary>
/// Параметры отправки запросов
/// </summary>
public class SendRequestArgs : Smev3AdapterBaseArgs
{

}
