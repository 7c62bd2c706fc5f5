/*
 * Turns a visited path into PostScript path operators, each written after its operands. WritePath
 * starts with newpath and lets the path call back into the visitor. BeginFigure sets
 * isFigureStart, so the first Bézier of a figure starts with moveto. Later Béziers connect with
 * lineto before their curveto.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class PostScriptPathWriter : PathVisitor
{
  private readonly PsOutput output;
  private bool isFigureStart;

  internal PostScriptPathWriter(PsOutput output) => this.output = output;

  [AbstractMarker(true)]
  internal void WritePath(ChartPathShape path)
  {
    this.output.method_12("newpath");
    path.vmethod_0(this);
  }

  public override void BeginFigure(LineSegment segment) => this.isFigureStart = true;

  public override void EndFigure(LineSegment segment)
  {
    // closepath is written only when the segment's method_13 returns true; otherwise the figure
    // stays open.
    if (!segment.method_13())
      return;
    this.output.method_12("closepath");
  }

  public override void VisitBezier(BezierSegment bezier)
  {
    if (this.isFigureStart)
    {
      this.MoveTo(bezier.method_10());
      this.isFigureStart = false;
    }
    else
      this.LineTo(bezier.method_10());
    // The three points from method_12, method_14 and method_16 are written in that order, and
    // curveto follows them.
    this.CurveTo(new PointF[3]
    {
      bezier.method_12(),
      bezier.method_14(),
      bezier.method_16()
    });
  }

  private void MoveTo(PointF point)
  {
    this.WritePoint(point);
    this.output.method_12("moveto");
  }

  private void LineTo(PointF point)
  {
    this.WritePoint(point);
    this.output.method_12("lineto");
  }

  private void CurveTo(PointF[] points)
  {
    for (int index = 0; index < points.Length; ++index)
      this.WritePoint(points[index]);
    this.output.method_12("curveto");
  }

  private void WritePoint(PointF point)
  {
    // X is written before Y, each formatted by NumberParser, in the order PostScript expects.
    this.output.method_8(NumberParser.smethod_58(point.X));
    this.output.method_8(NumberParser.smethod_58(point.Y));
  }
}
