/*
 * A chart title whose Overlay always reads false; any value assigned to it is discarded.
 */
using Aspose.Words.Drawing.Charts;

internal sealed class NonOverlayChartTitle : ChartTitle
{
    internal NonOverlayChartTitle(ITitleProvider owner, Aspose.Words.DocumentBase document)
        : base(owner, document)
    {
    }

    public override bool Overlay
    {
        get { return false; }
        set { }
    }
}
