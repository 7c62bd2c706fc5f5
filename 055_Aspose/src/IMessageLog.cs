/// <summary>
/// Logs info, warning and error messages plus key/value detail entries.
/// </summary>
internal interface IMessageLog
{
	void Info(string message);

	void Warning(string message);

	void Detail(string key, string value);

	void Error(string message);
}
