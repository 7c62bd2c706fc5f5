/// <summary>
/// Link in a chain: GetNext returns the following item and IsTerminal flags the last one.
/// </summary>
internal interface IChainedItem
{
	bool IsTerminal();

	IChainedItem GetNext();
}
