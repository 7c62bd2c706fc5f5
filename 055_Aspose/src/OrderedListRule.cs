using System;

/// <summary>
/// Adds display class2375_58 and text-align class2375_51, then derives list-style-type from the
/// type attribute in two independent passes.
/// </summary>
internal sealed class OrderedListRule : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        builder.method_4(new Declaration("display", StyleNode.class2375_58));
        builder.method_4(new Declaration("text-align", StyleNode.class2375_51));
        // type is read with string.Empty as the fallback, so an absent attribute matches no case
        // and adds no list-style-type.
        string text = element.imethod_13("type", string.Empty);
        if (text != null) {
            // This pass is case-sensitive. "1", "a", "A", "i" and "I" map to class2375_71 and
            // class2375_73 through class2375_76.
            switch (text) {
            case "1":
                builder.method_4(new Declaration("list-style-type", StyleNode.class2375_71));
                break;
            case "a":
                builder.method_4(new Declaration("list-style-type", StyleNode.class2375_73));
                break;
            case "A":
                builder.method_4(new Declaration("list-style-type", StyleNode.class2375_74));
                break;
            case "i":
                builder.method_4(new Declaration("list-style-type", StyleNode.class2375_75));
                break;
            case "I":
                builder.method_4(new Declaration("list-style-type", StyleNode.class2375_76));
                break;
            }
        }
        // This pass lowercases the value, so "Disc" still gives class2375_82. "A" matches only the
        // first pass, because "a" is not listed here.
        switch (text.ToLowerInvariant()) {
        case "disc":
            builder.method_4(new Declaration("list-style-type", StyleNode.class2375_82));
            break;
        case "circle":
            builder.method_4(new Declaration("list-style-type", StyleNode.class2375_83));
            break;
        case "square":
            builder.method_4(new Declaration("list-style-type", StyleNode.class2375_84));
            break;
        }
    }
}
