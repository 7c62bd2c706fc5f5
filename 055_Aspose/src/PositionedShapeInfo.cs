/// <summary>
/// Holds a ChartRenderContext, a ChartContext element and a RectangleF in readonly fields set once
/// by the constructor. The getters return them as stored, and GetBounds returns a copy because
/// RectangleF is a struct.
/// </summary>
internal sealed class PositionedShapeInfo {
    private readonly ChartRenderContext document;
    
    private readonly ChartContext element;
    
    private readonly System.Drawing.RectangleF bounds;
    
    public PositionedShapeInfo(ChartRenderContext document, ChartContext element, System.Drawing.RectangleF bounds) {
        this.document = document;
        this.element = element;
        this.bounds = bounds;
    }
    
    internal ChartRenderContext GetDocument() {
        return this.document;
    }
    
    internal ChartContext GetElement() {
        return this.element;
    }
    
    internal System.Drawing.RectangleF GetBounds() {
        return this.bounds;
    }
}
