/// <summary>
/// Sets font-style to the shared StyleNode.class2375_20 value for every matched element.
/// </summary>
internal sealed class ItalicRule2 : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("font-style", StyleNode.class2375_20));
    }
}
