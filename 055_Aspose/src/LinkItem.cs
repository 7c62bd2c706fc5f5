/*
 * Immutable item that passes ItemKind.const_2 to its base and stores a label, description, href
 * and external flag, each set once in the constructor and returned as given.
 */
using System;

internal sealed class LinkItem : ItemBase {
    // Fields
    private readonly String label;
    private readonly String description;
    private readonly String href;
    /// <summary>
    /// Set by the caller, not derived from href.
    /// </summary>
    private readonly bool isExternal;

    // Constructors
    internal LinkItem(String label, String description, String href, bool isExternal)
        : base(ItemKind.const_2) {
        this.label = label;
        this.description = description;
        this.href = href;
        this.isExternal = isExternal;
    }

    // Methods
    internal String GetLabel() {
        return this.label;
    }

    internal String GetDescription() {
        return this.description;
    }

    internal String GetHref() {
        return this.href;
    }

    internal bool GetIsExternal() {
        return this.isExternal;
    }
}
