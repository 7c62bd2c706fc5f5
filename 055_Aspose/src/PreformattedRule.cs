/// <summary>
/// Applies one prebuilt store of declarations: display, font-family from class2375_132 and
/// white-space class2375_99.
/// </summary>
internal sealed class PreformattedRule : ElementRule {
    private static readonly StyleValueStore styles;
    /// <summary>
    /// Runs once per type, and every ApplyStyles call passes this same store to method_5.
    /// </summary>
    static PreformattedRule() {
        PreformattedRule.styles = new StyleValueStore(new DeclarationBase[]{
            new Declaration("display", StyleNode.class2375_57),
            new Declaration("font-family", new FontFamilyValue(StyleNode.class2375_132)),
            new Declaration("white-space", StyleNode.class2375_99)
        });
    }
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_5(PreformattedRule.styles);
    }
}
