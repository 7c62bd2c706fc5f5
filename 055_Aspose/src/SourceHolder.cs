/// <summary>
/// Holds references to a primary, secondary and tertiary source, set once at construction and
/// returned as they are by the three getters; each single-argument constructor leaves the other two
/// null.
/// </summary>
internal sealed class SourceHolder
{
	private readonly PrimarySource primarySource;

	private readonly SecondarySource secondarySource;

	private readonly TertiarySource tertiarySource;

	internal SourceHolder(PrimarySource primary)
		: this(primary, (SecondarySource)null, (TertiarySource)null)
	{
	}

	internal SourceHolder(SecondarySource secondary)
		: this((PrimarySource)null, secondary, (TertiarySource)null)
	{
	}

	internal SourceHolder(TertiarySource tertiary)
		: this((PrimarySource)null, (SecondarySource)null, tertiary)
	{
	}

	/// <summary>
	/// Does no checking, so any mix of the three, including all null, is stored.
	/// </summary>
	internal SourceHolder(PrimarySource primary, SecondarySource secondary, TertiarySource tertiary)
	{
		primarySource = primary;
		secondarySource = secondary;
		tertiarySource = tertiary;
	}

	internal PrimarySource GetPrimarySource()
	{
		return primarySource;
	}

	internal SecondarySource GetSecondarySource()
	{
		return secondarySource;
	}

	internal TertiarySource GetTertiarySource()
	{
		return tertiarySource;
	}
}
