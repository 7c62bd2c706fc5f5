/// <summary>
/// Gives the element display and the inherited method_1 styling. Its nested styling picks an em
/// font-size from how many sectioning ancestors enclose it and sets font-weight to
/// StyleNode.class2375_22.
/// </summary>
internal sealed class HeadingOneRule : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("display", StyleNode.class2375_57));
        this.method_1(element, builder, false);
    }
    protected override void ApplyNestedStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        // Counts ancestors reached through imethod_0 whose imethod_17 is article, aside, nav or
        // section. The walk stops once the count hits 5, since depth 5 and above all take the
        // default size.
        int depth = 0;
        for (IHtmlElement parent = element.imethod_0(); parent != null; parent = parent.imethod_0()) {
            if (depth >= 5) {
                break;
            }
            if (parent.imethod_17() == "article" || parent.imethod_17() == "aside" || parent.imethod_17() == "nav" || parent.imethod_17() == "section") {
                depth++;
            }
        }
        double size;
        // Each extra level of nesting shrinks the size. For example, a section inside an article
        // gives depth 2 and 1.17em, and no sectioning ancestor gives 2em.
        switch (depth) {
        case 0:
            size = 2.00;
            break;
        case 1:
            size = 1.5;
            break;
        case 2:
            size = 1.17;
            break;
        case 3:
            size = 1.00;
            break;
        case 4:
            size = 0.83;
            break;
        default:
            size = 0.67;
            break;
        }
        builder.method_4(new Declaration("font-size", new LengthValue(size, LengthUnit.EM)));
        builder.method_4(new Declaration("font-weight", StyleNode.class2375_22));
    }
}
