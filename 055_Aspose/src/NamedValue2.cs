/// <summary>
/// Pairs a name with an optional string value, both fixed at construction.
/// </summary>
internal sealed class NamedValue2
{
    private readonly string name;
    private readonly string value;

    /// <summary>
    /// Chains to the two-argument constructor with a null value.
    /// </summary>
    internal NamedValue2(string name) : this(name, (string)null)
    {
    }

    internal NamedValue2(string name, string value)
    {
        this.name = name;
        this.value = value;
    }

    internal string GetName()
    {
        return this.name;
    }

    internal string GetValue()
    {
        return this.value;
    }

    internal bool HasValue()
    {
        // The answer depends entirely on CharacterClassifier.smethod_3 applied to the stored
        // value, which may be null.
        return CharacterClassifier.smethod_3(this.value);
    }
}
