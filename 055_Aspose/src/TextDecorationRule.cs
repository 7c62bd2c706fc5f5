/// <summary>
/// Sets text-decoration to a TextDecorationValue wrapping StyleNode.class2375_15 for every element.
/// </summary>
internal sealed class TextDecorationRule : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("text-decoration", new TextDecorationValue(StyleNode.class2375_15)));
    }
}
