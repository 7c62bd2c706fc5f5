/*
 * Turns an element's presentational attributes into CSS declarations on the builder. frameborder
 * controls the four border styles, align chooses either float or vertical-align, and hspace and
 * vspace become paired margins. Declarations go in a fixed order: borders, then alignment, then
 * whatever the inherited method_2 and method_3 add, then margins. frameborder and align are
 * matched case-insensitively.
 */
using System;

internal sealed class EmbeddedFrameRule : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        // frameborder is read with string.Empty as the fallback and then lowercased, so "0", "NO"
        // and "no" all set the four border styles to class2375_3. Any other value, including an
        // absent attribute, adds no border declarations.
        string left = element.imethod_13("frameborder", string.Empty).ToLowerInvariant();
        if (left != "0") {
            if (left == "no") {
                builder.method_4(new Declaration("border-top-style", StyleNode.class2375_3));
                builder.method_4(new Declaration("border-right-style", StyleNode.class2375_3));
                builder.method_4(new Declaration("border-bottom-style", StyleNode.class2375_3));
                builder.method_4(new Declaration("border-left-style", StyleNode.class2375_3));
            }
        } else {
            builder.method_4(new Declaration("border-top-style", StyleNode.class2375_3));
            builder.method_4(new Declaration("border-right-style", StyleNode.class2375_3));
            builder.method_4(new Declaration("border-bottom-style", StyleNode.class2375_3));
            builder.method_4(new Declaration("border-left-style", StyleNode.class2375_3));
        }
        // At most one declaration comes from align. "left" and "right" set float, the remaining
        // listed keywords set vertical-align, and unlisted values add nothing.
        switch (element.imethod_13("align", string.Empty).ToLowerInvariant()) {
        case "left":
            builder.method_4(new Declaration("float", StyleNode.class2375_43));
            break;
        case "right":
            builder.method_4(new Declaration("float", StyleNode.class2375_44));
            break;
        case "top":
            builder.method_4(new Declaration("vertical-align", StyleNode.class2375_27));
            break;
        case "baseline":
            builder.method_4(new Declaration("vertical-align", StyleNode.class2375_30));
            break;
        case "texttop":
            builder.method_4(new Declaration("vertical-align", StyleNode.class2375_98));
            break;
        case "center":
        case "middle":
        case "absmiddle":
        case "abscenter":
            builder.method_4(new Declaration("vertical-align", StyleNode.class2375_29));
            break;
        case "bottom":
            builder.method_4(new Declaration("vertical-align", StyleNode.class2375_28));
            break;
        }
        this.method_2(element, builder);
        this.method_3(element, builder);
        // hspace is parsed by CssValueParser.smethod_5. A null result adds no margins; otherwise
        // the same node fills both the left and right margins, and vspace below does the same for
        // top and bottom.
        StyleNode horizontalSpace = CssValueParser.smethod_5(element.imethod_12("hspace"));
        if (horizontalSpace != null) {
            builder.method_4(new Declaration("margin-left", horizontalSpace));
            builder.method_4(new Declaration("margin-right", horizontalSpace));
        }
        StyleNode verticalSpace = CssValueParser.smethod_5(element.imethod_12("vspace"));
        if (verticalSpace != null) {
            builder.method_4(new Declaration("margin-top", verticalSpace));
            builder.method_4(new Declaration("margin-bottom", verticalSpace));
        }
    }
}
