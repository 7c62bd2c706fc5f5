/// <summary>
/// Resolves each string through one of two transforms, chosen once at construction by the Latin
/// flag.
/// </summary>
internal sealed class FlaggedStringConverter : IStringResolver
{
    private readonly bool mIsLatin;
    internal FlaggedStringConverter(bool isLatin) { mIsLatin = isLatin; }

    public string Resolve(string value)
    {
        // A true flag selects smethod_4 and false selects smethod_3; the flag never changes
        // afterwards.
        return !mIsLatin ? StringTransforms.smethod_3(value) : StringTransforms.smethod_4(value);
    }
}
