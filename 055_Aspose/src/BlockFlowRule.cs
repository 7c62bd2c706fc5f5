/// <summary>
/// Sets display to StyleNode.class2375_57, then applies the inherited method_1 styling with false.
/// </summary>
internal sealed class BlockFlowRule : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("display", StyleNode.class2375_57));
        this.method_1(element, builder, false);
    }
}
