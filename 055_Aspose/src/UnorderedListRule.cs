/// <summary>
/// Sets display, picks a list-style-type from how deeply the element sits inside other lists, and
/// adds a 40pt -aw-padding-start.
/// </summary>
internal sealed class UnorderedListRule : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("display", StyleNode.class2375_57));
        // Counts ancestors whose imethod_17 is ol, ul, dir or menu, stopping at 2 because every
        // deeper level shares one style.
        int depth = 0;
        for (IHtmlElement parent = element.imethod_0(); parent != null; parent = parent.imethod_0()) {
            if (depth >= 2) {
                break;
            }
            if (parent.imethod_17() == "ol" || parent.imethod_17() == "ul" || parent.imethod_17() == "dir" || parent.imethod_17() == "menu") {
                depth++;
            }
        }
        StyleNode listStyle;
        // Depth 0 gives class2375_82, depth 1 gives class2375_83, and depth 2 or more gives
        // class2375_84. For example, a ul directly inside an ol takes class2375_83.
        switch (depth) {
        case 0:
            listStyle = StyleNode.class2375_82;
            break;
        case 1:
            listStyle = StyleNode.class2375_83;
            break;
        default:
            listStyle = StyleNode.class2375_84;
            break;
        }
        builder.method_4(new Declaration("list-style-type", listStyle));
        builder.method_4(new Declaration("-aw-padding-start", new LengthValue(40.0, LengthUnit.PT)));
    }
}
