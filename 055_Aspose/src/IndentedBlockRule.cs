/// <summary>
/// Applies one prebuilt store of declarations: display plus 40pt left and right margins.
/// </summary>
internal sealed class IndentedBlockRule : ElementRule {
    private static readonly StyleNode indent;
    private static readonly StyleValueStore styles;
    /// <summary>
    /// Runs once per type. A single 40pt node is shared by both margins, and every ApplyStyles call
    /// passes the same store to method_5.
    /// </summary>
    static IndentedBlockRule() {
        IndentedBlockRule.indent = new LengthValue(40.0, LengthUnit.PT);
        IndentedBlockRule.styles = new StyleValueStore(new DeclarationBase[]{
            new Declaration("display", StyleNode.class2375_57),
            new Declaration("margin-left", IndentedBlockRule.indent),
            new Declaration("margin-right", IndentedBlockRule.indent)
        });
    }
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_5(IndentedBlockRule.styles);
    }
}
