/// <summary>
/// Adds fixed background-color and color declarations, each wrapping a ColorValue constant in a new
/// ColorValue2.
/// </summary>
internal sealed class ColorSchemeRule : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("background-color", new ColorValue2(ColorValue.class1017_138)));
        builder.method_4(new Declaration("color", new ColorValue2(ColorValue.class1017_7)));
    }
}
