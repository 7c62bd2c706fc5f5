/*
 * Reads and writes an axis element's settings, each kept under a ChartPropertyKey in the store
 * returned by method_19. Getters fetch with method_1 and cast to the expected type, setters store
 * with method_2, and the two axis getters pass stored ids to lookups on method_11. Kind reports
 * ChartElementKind.Axis.
 */
using Aspose.Words.Drawing.Charts;

internal class ChartAxisOwner : ChartContext, IChartAxisProvider {
    [System.Runtime.CompilerServices.SpecialName()]
    internal override ChartElementKind Kind() {
        return ChartElementKind.Axis;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    public ChartAxis GetPrimaryAxis() {
        // Both ids are unboxed to int, so the AxisId and CrossAxisId entries must hold boxed ints;
        // a null or differently typed entry throws instead of giving a default.
        return this.method_11().method_5((int)this.method_19().method_1(ChartPropertyKey.AxisId), (int)this.method_19().method_1(ChartPropertyKey.CrossAxisId));
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    public ChartAxis GetSecondaryAxis() {
        // Only AxisId is used here, and it goes to method_4 rather than method_5.
        return this.method_11().method_4((int)this.method_19().method_1(ChartPropertyKey.AxisId));
    }
    
    internal AxisLine Labels() {
        return ((AxisLine)(this.method_19().method_1(ChartPropertyKey.Labels)));
    }
    
    /// <summary>
    /// Unboxing to bool throws on a null entry, so Enabled must be stored before this is read;
    /// IsInverted, IsLocked and IsHidden follow the same rule.
    /// </summary>
    internal bool IsEnabled() {
        return ((bool)(this.method_19().method_1(ChartPropertyKey.Enabled)));
    }
    
    internal ChartPlacement Placement() {
        return ((ChartPlacement)(this.method_19().method_1(ChartPropertyKey.Placement)));
    }
    
    internal void SetPlacement(ChartPlacement placement) {
        this.method_19().method_2(ChartPropertyKey.Placement, placement);
    }
    
    internal AxisLine Format() {
        return ((AxisLine)(this.method_19().method_1(ChartPropertyKey.Format)));
    }
    
    internal bool IsInverted() {
        return ((bool)(this.method_19().method_1(ChartPropertyKey.Inverted)));
    }
    
    internal bool IsLocked() {
        return ((bool)(this.method_19().method_1(ChartPropertyKey.Locked)));
    }
    
    internal void SetLocked(bool locked) {
        this.method_19().method_2(ChartPropertyKey.Locked, locked);
    }
    
    internal bool IsHidden() {
        return ((bool)(this.method_19().method_1(ChartPropertyKey.Hidden)));
    }
    
    internal void SetHidden(bool hidden) {
        this.method_19().method_2(ChartPropertyKey.Hidden, hidden);
    }
    
    internal ChartTitle2 Title() {
        return ((ChartTitle2)(this.method_19().method_1(ChartPropertyKey.Title)));
    }
}
