/// <summary>
/// Parses a token list by matching components in any order. At each position the still-unused
/// components are tried in turn; the first that accepts takes its tokens and is removed. Any
/// components left over must be optional and add their defaults before the block is built.
/// </summary>
internal abstract class RuleSetParser : ParserBase {
    protected RuleSetParser(string propertyName, bool option) : base(propertyName, option) {
    }
    protected override StyleValueStore Parse(FontFamilyList tokens, bool isImportant) {
        if (tokens.GetCount() == 0) {
            return null;
        }
        DeclarationBlockBuilder builder = new DeclarationBlockBuilder();
        // A separate copy, so each component matches at most once without changing the collection
        // GetComponents returns.
        System.Collections.ArrayList remaining = new System.Collections.ArrayList((System.Collections.ICollection)GetComponents());
        int position = 0;
        while (position < tokens.GetCount()) {
            bool matched = false;
            for (int i = 0; i < remaining.Count && !matched; i++) {
                CssColorValue component = (CssColorValue)remaining[i];
                int consumed;
                StyleValueStore value = component.TryParse(tokens, position, isImportant, out consumed);
                if (value != null) {
                    matched = true;
                    builder.Add(value);
                    remaining.RemoveAt(i);
                    position += consumed;
                }
            }
            // If no remaining component accepts a position, the whole declaration is rejected.
            if (!matched) {
                return null;
            }
        }
        if (builder.GetCount() == 0) {
            return null;
        }
        foreach (CssColorValue component in remaining) {
            if (component.IsRequired()) {
                return null;
            }
            StyleValueStore defaultValue = component.GetDefaultValue(isImportant);
            if (defaultValue != null) {
                builder.Add(defaultValue);
            }
        }
        return builder.Build();
    }
}
