/// <summary>
/// Sets font-size to the shared StyleNode.class2375_100 value for every matched element.
/// </summary>
internal sealed class FontSizeRule : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("font-size", StyleNode.class2375_100));
    }
}
