/// <summary>
/// Shifts a position by adding offset to its method_2 value, returning a new Struct131.
/// </summary>
internal sealed class OffsetPositionRule : Class2736
{
	public OffsetPositionRule()
	{
	}

	protected override Struct131 Offset(Struct131 position, double offset)
	{
		return new Struct131(position.method_2() + offset);
	}
}
