/*
 * Chart element of kind IndexedItem that reports itself as terminal. It keeps one int under
 * ChartPropertyKey.Index in the method_19 store, and the getter's unboxing throws if nothing was
 * stored there.
 */
using Aspose.Words.Drawing.Charts;

internal class IndexedPropertyHolder : ChartContext {
    [System.Runtime.CompilerServices.SpecialName()]
    internal override ChartElementKind Kind() {
        return ChartElementKind.IndexedItem;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal override bool IsTerminal() {
        return true;
    }
    
    internal virtual int Index() {
        return ((int)(this.method_19().method_1(ChartPropertyKey.Index)));
    }
    
    internal virtual void SetIndex(int index) {
        this.method_19().method_2(ChartPropertyKey.Index, index);
    }
}
