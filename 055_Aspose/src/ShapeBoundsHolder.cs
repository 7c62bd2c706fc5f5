/*
 * Holds a chart shape group together with bounds computed once at construction: the union of the
 * given rectangle and the group's bounds from BoundsCalculator.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class ShapeBoundsHolder
{
  private readonly ChartShapeGroup source;
  private readonly RectangleF bounds;

  internal ShapeBoundsHolder(ChartShapeGroup source, RectangleF initialBounds)
  {
    this.source = source;
    BoundsCalculator calculator = new BoundsCalculator();
    RectangleF groupBounds = calculator.method_2(source);
    // The union guarantees the stored bounds contain initialBounds even when the computed group
    // bounds are smaller or lie elsewhere.
    this.bounds = RectangleF.Union(initialBounds, groupBounds);
  }

  public ChartShapeGroup GetSource() => this.source;

  public RectangleF GetBounds() => this.bounds;
}
