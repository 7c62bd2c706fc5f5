/*
 * Maps the color, face and size attributes to color, font-family and font-size declarations. Each
 * attribute is parsed independently, and an attribute that is absent or parses to null adds no
 * declaration.
 */
using System;

internal sealed class FontTagRule : ElementRule {
    protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder) {
        string text = element.imethod_12("color");
        // The raw color text goes to CssValueParser.smethod_6, and nothing is added when that
        // returns null.
        StyleNode color = CssValueParser.smethod_6(text);
        if (color != null) {
            builder.method_4(new Declaration("color", color));
        }
        string face = element.imethod_12("face");
        if (face != null) {
            // A face that is null or only whitespace is skipped. A face made only of commas, such
            // as ",", still passes this check and yields a font-family whose list is empty.
            if (face.Trim() != string.Empty) {
                char separator = ',';
                FontFamilyList families = new FontFamilyList();
                string[] array = face.Split(new char[] {
                    separator
                });
                // Each comma-separated part is trimmed, and blank parts are dropped. For example,
                // "Arial, , serif" adds two names, each first passed through smethod_14.
                for (int i = 0; i < array.Length; i++) {
                    string part = array[i];
                    string name = part.Trim();
                    if (!string.IsNullOrEmpty(name)) {
                        families.method_3(CssValueParser.smethod_14(name));
                    }
                }
                builder.method_4(new Declaration("font-family", new FontFamilyValue(families)));
            }
        }
        StyleNode size = CssValueParser.smethod_7(element.imethod_12("size"));
        if (size != null) {
            builder.method_4(new Declaration("font-size", size));
        }
    }
}
