using Aspose.Words.Styles;

/// <summary>
/// Value provider of kind one.
/// </summary>
internal sealed class KindOneProvider : ValueProvider
{
    public KindOneProvider()
    {

    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override FieldKind GetKind()
    {
        // Always reports Kind1, and keeps no state.
        return FieldKind.Kind1;
    }  
}
