/// <summary>
/// Sets display to the shared StyleNode.class2375_57 value on every matched element.
/// </summary>
internal sealed class DisplayBlockRule : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("display", StyleNode.class2375_57));
    }
}
