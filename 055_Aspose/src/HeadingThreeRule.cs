/// <summary>
/// Gives display and the inherited method_1 styling; nested styling sets font-size 1.17em and
/// font-weight to StyleNode.class2375_22.
/// </summary>
internal sealed class HeadingThreeRule : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("display", StyleNode.class2375_57));
        this.method_1(element, builder, false);
    }
    protected override void ApplyNestedStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("font-size", new LengthValue(1.17, LengthUnit.EM)));
        builder.method_4(new Declaration("font-weight", StyleNode.class2375_22));
    }
}
