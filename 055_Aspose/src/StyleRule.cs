/// <summary>
/// Concrete StyleRuleBase with no members beyond its default constructor.
/// </summary>
internal sealed class StyleRule : StyleRuleBase
{
	public StyleRule()
	{
	}
}
