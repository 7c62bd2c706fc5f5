using Aspose.Words.Styles;

/// <summary>
/// Value provider of kind five.
/// </summary>
internal sealed class KindFiveProvider : ValueProvider
{
    /// <summary>
    /// Class constructor.
    /// </summary>
    public KindFiveProvider()
    {
    }

    /// <summary>
    /// Gets the kind.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override FieldKind GetKind()
    {
        // Always reports Kind5, and this provider keeps no state.
        return FieldKind.Kind5;
    }
}
