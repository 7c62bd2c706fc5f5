/*
 * Records every shape handed to VisitShape in arrival order and lets the document walk continue,
 * while GetContext builds one ShapeContext on first use and reuses it.
 */
using System.Collections;
using Aspose.Words;
using Aspose.Words.Drawing;

internal sealed class ShapeStateTracker
{
    private ShapeContext context;
    private readonly ArrayList shapes = new ArrayList();

    public ShapeStateTracker()
    {
    }

    internal VisitorAction VisitShape(ShapeBase shape)
    {
        shapes.Add(shape);
        return VisitorAction.Continue;
    }

    private ShapeContext GetContext()
    {
        // The null check makes later calls return the same instance.
        if (context == null)
        {
            context = new ShapeContext();
        }
        return context;
    }
}
