/// <summary>
/// Sets font-family to a FontFamilyValue built from StyleNode.class2375_132 for every element.
/// </summary>
internal sealed class FontFamilyRule : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("font-family", new FontFamilyValue(StyleNode.class2375_132)));
    }
}
