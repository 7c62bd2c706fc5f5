/// <summary>
/// Decides whether a whole array of validation entries is valid.
/// </summary>
internal interface IEntryValidator
{
	bool IsValid(ValidationEntry[] entries);
}
