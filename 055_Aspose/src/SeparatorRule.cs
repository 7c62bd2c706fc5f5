/// <summary>
/// Sets display, and adds a 1em bottom margin only when the constructor received
/// PropertyKind.TWO_LINES.
/// </summary>
internal sealed class SeparatorRule : ElementRule {
    /// <summary>
    /// Fixed at construction; compared on every ApplyStyles call.
    /// </summary>
    private readonly PropertyKind marginMode;
    internal SeparatorRule(PropertyKind inlineBlockElementsMarginBottom) {
        this.marginMode = inlineBlockElementsMarginBottom;
    }
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("display", StyleNode.class2375_57));
        if (this.marginMode == PropertyKind.TWO_LINES) {
            builder.method_4(new Declaration("margin-bottom", new LengthValue(1.0, LengthUnit.EM)));
        }
    }
}
