/// <summary>
/// A rule with priority 1 and weight 1 that accepts only Enum489.Standard.
/// </summary>
internal sealed class PriorityOneRule : Class2726
{
	public PriorityOneRule()
	{
	}

	protected override int Priority()
	{
		return 1;
	}

	protected override int Weight()
	{
		return 1;
	}

	protected override bool Accepts(Enum489 kind)
	{
		return kind == Enum489.Standard;
	}
}
