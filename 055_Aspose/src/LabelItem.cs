/*
 * Item that passes ItemKind.const_1 to its base and keeps one label, fixed at construction and
 * returned unchanged by GetLabel.
 */
using System;

internal sealed class LabelItem : ItemBase {
    // Fields
    private readonly String label;

    // Constructors
    internal LabelItem(String label)
        : base(ItemKind.const_1) {
        this.label = label;
    }

    // Methods
    internal String GetLabel() {
        return this.label;
    }
}
