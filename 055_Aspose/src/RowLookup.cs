/// <summary>
/// Uses the stored count to fetch the last row from a provider.
/// </summary>
internal class RowLookup : RowSource
{
	private int count;

	public RowLookup()
	{
	}

	internal int Count()
	{
		return count;
	}

	internal void Count(int value)
	{
		count = value;
	}

	public Row2 GetRow(IRowProvider provider)
	{
		// Count 0 or no provider gives null; count 3 asks for index 2.
		if (Count() != 0 && provider != null)
		{
			return provider.imethod_5(Count() - 1);
		}
		return null;
	}
}
