/// <summary>
/// Adds display, a default list-style-type of class2375_71 and a 36px -aw-padding-start, then may
/// add another list-style-type from the type attribute.
/// </summary>
internal sealed class OrderedListItemRule : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("display", StyleNode.class2375_57));
        builder.method_4(new Declaration("list-style-type", StyleNode.class2375_71));
        builder.method_4(new Declaration("-aw-padding-start", new LengthValue(36.0, LengthUnit.PX)));
        // type is matched case-sensitively. "1" repeats class2375_71, "a", "A", "i" and "I" map to
        // class2375_73 through class2375_76 in that order, and any other value adds nothing beyond
        // the defaults.
        string text = element.imethod_12("type");
        if (text != null) {
            switch (text) {
            case "1":
                builder.method_4(new Declaration("list-style-type", StyleNode.class2375_71));
                break;
            case "a":
                builder.method_4(new Declaration("list-style-type", StyleNode.class2375_73));
                return;
            case "A":
                builder.method_4(new Declaration("list-style-type", StyleNode.class2375_74));
                return;
            case "i":
                builder.method_4(new Declaration("list-style-type", StyleNode.class2375_75));
                return;
            case "I":
                builder.method_4(new Declaration("list-style-type", StyleNode.class2375_76));
                return;
            }
        }
    }
}
