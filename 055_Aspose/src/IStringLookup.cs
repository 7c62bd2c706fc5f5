/// <summary>
/// Resolves strings by integer id and tests whether a string is contained.
/// </summary>
internal interface IStringLookup
{
	[AbstractMarker(true)]
	string GetString(int id);

	bool Contains(string value);
}
