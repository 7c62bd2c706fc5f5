/// <summary>
/// Sequential character source: HasMore tests for remaining input and ReadChar takes the next
/// character.
/// </summary>
internal interface ICharReader
{
	bool HasMore();

	char ReadChar();
}
