/// <summary>
/// A rule with priority 0 and weight 0 that accepts only Enum489.Extended. It creates a new
/// Class2774 state, constructed with true, and ignores the context.
/// </summary>
internal sealed class PriorityZeroRule : Class2726
{
	public PriorityZeroRule()
	{
	}

	protected override Class2767 CreateState(Class3517 context)
	{
		return new Class2774(true);
	}

	protected override int Priority()
	{
		return 0;
	}

	protected override int Weight()
	{
		return 0;
	}

	protected override bool Accepts(Enum489 kind)
	{
		return kind == Enum489.Extended;
	}
}
