/*
 * Writes an action: method_15 runs first, then /Type /Action, then /S with a slash prepended to
 * GetActionType, then the subclass's WriteActionBody, and finally method_16.
 */
using System;

internal abstract class PdfActionBase {
    // Constructors
    protected PdfActionBase() {
    }

    // Methods
    internal abstract String GetActionType();

    [AbstractMarker(true)]
    internal abstract void WriteActionBody(PdfObjectWriter writer);

    internal void WriteAction(PdfObjectWriter writer) {
        writer.method_15();
        writer.method_17("/Type", "/Action");
        writer.method_17("/S", "/" + this.GetActionType());
        this.WriteActionBody(writer);
        writer.method_16();
    }
}
