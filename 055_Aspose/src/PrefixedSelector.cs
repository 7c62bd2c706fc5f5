/// <summary>
/// Matches a value only when it equals the stored namespace name exactly. Qualify returns the name
/// unchanged unless CharacterClassifier.smethod_3 accepts the prefix, and then joins them, so
/// prefix "svg" and name "rect" give "svg|rect".
/// </summary>
internal sealed class PrefixedSelector : SelectorBase
{
	// Fields
	private readonly string prefix;

	private readonly string namespaceName;

	// Constructors
	internal PrefixedSelector(string prefix, string namespaceName)
	{
		this.prefix = prefix;
		this.namespaceName = namespaceName;
	}

	// Methods
	internal override bool Matches(string value)
	{
		return this.namespaceName == value;
	}

	internal override string Qualify(string name)
	{
		if (!CharacterClassifier.smethod_3(this.prefix))
		{
			return name;
		}
		return this.prefix + "|" + name;
	}
}
