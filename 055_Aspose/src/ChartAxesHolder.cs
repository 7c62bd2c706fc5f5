/// <summary>
/// Exposes a chart's axes, data table and vary-colors flag by reading entries from the property
/// store returned by method_19, keyed by ChartPropertyKey, and passing the stored axis ids to the
/// object from method_11.
/// </summary>
internal class ChartAxesHolder : ChartContext, IChartAxisProvider, IPrimaryChartAxisProvider {
    public ChartAxesHolder() {
    }

    internal override ChartElementKind ChartKind() {
        return ChartElementKind.Chart3D;
    }

    public Aspose.Words.Drawing.Charts.ChartAxis GetPrimaryAxis() {
        // Both the category and the value axis ids are passed here, whereas the secondary and
        // series getters pass a single id.
        return method_11().method_5((int)method_19().method_1(ChartPropertyKey.CategoryAxisId), (int)method_19().method_1(ChartPropertyKey.ValueAxisId));
    }

    public Aspose.Words.Drawing.Charts.ChartAxis GetSecondaryAxis() {
        return method_11().method_4((int)method_19().method_1(ChartPropertyKey.CategoryAxisId));
    }

    public Aspose.Words.Drawing.Charts.ChartAxis GetAxis() {
        return method_11().method_4((int)method_19().method_1(ChartPropertyKey.SeriesAxisId));
    }

    internal ChartDataTable2 GetDataTable() {
        return (ChartDataTable2)method_19().method_1(ChartPropertyKey.DataTable);
    }

    internal bool IsVaryColorsEnabled() {
        return (bool)method_19().method_1(ChartPropertyKey.VaryColors);
    }

    internal void SetVaryColorsEnabled(bool value) {
        // The value is boxed and stored under the same key that IsVaryColorsEnabled reads back.
        method_19().method_2(ChartPropertyKey.VaryColors, (object)value);
    }
}
