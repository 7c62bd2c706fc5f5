/// <summary>
/// Sealed concrete form of CountedEntryBase that only forwards its constructor arguments.
/// </summary>
internal sealed class CountedEntry : CountedEntryBase
{
	public CountedEntry(int count, EntryContext context) : base(count, context)
	{
	}
}
