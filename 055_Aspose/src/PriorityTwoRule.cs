/// <summary>
/// A rule with priority 2 and weight 2 that accepts only Enum489.Standard.
/// </summary>
internal sealed class PriorityTwoRule : Class2726
{
	public PriorityTwoRule()
	{
	}

	protected override int Priority()
	{
		return 2;
	}

	protected override int Weight()
	{
		return 2;
	}

	protected override bool Accepts(Enum489 kind)
	{
		return kind == Enum489.Standard;
	}
}
