/// <summary>
/// Sets display, font-family from class2375_132 and white-space class2375_99.
/// </summary>
internal sealed class NoWrapRule : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("display", StyleNode.class2375_57));
        builder.method_4(new Declaration("font-family", new FontFamilyValue(StyleNode.class2375_132)));
        builder.method_4(new Declaration("white-space", StyleNode.class2375_99));
        // Only presence is tested, so any wrap value, even an empty one, adds a second white-space
        // declaration of class2375_88 after the first.
        if (element.imethod_12("wrap") != null) {
            builder.method_4(new Declaration("white-space", StyleNode.class2375_88));
        }
    }
}
