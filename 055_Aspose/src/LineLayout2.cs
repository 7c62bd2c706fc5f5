/*
 * Renders one Paragraph2 line by walking its inline items in order and handing each one to a
 * specific render item. Four helpers run first (field end, content control, pending collection,
 * check box); each returns true when it has consumed the item, and only then is the code switch
 * skipped. MarkSkipped flags items after a field marker, and the main loop clears each flag as it
 * passes, so those items are skipped once. During one Accept, the collecting flag and pendingItems
 * buffer the items of code 0 spans until FlushPending writes them out. X and Y are measured from
 * the origin supplied by the owning RowLayout2.
 */
using System;
using System.Collections;

/// <summary>
/// Render item that represents a line and renders
/// the inline elements it contains.
/// </summary>
internal sealed class LineLayout2 : RenderItem
{
    /// <summary>
    /// Set by a code 0 SpanNode and cleared only by FlushPending.
    /// </summary>
    private bool collecting;

    /// <summary>
    /// Subtracted from node offsets so the line is placed relative to its paragraph chain.
    /// </summary>
    private System.Drawing.Point origin = System.Drawing.Point.Empty;

    /// <summary>
    /// Initial capacity matches the count of five that FlushPending treats specially.
    /// </summary>
    private readonly ArrayList pendingItems = new ArrayList(5);

    internal LineLayout2(LayoutNode node, System.Drawing.Point point)
        : base(node)
    {
        origin = point;
    }

    #region Overrides

    internal override void Accept(RenderVisitor visitor)
    {
        visitor.VisitBorderEnter(this);

        ArrayList items = GetRow().GetInlineItems(visitor.SkipChildren());
        for (int i = 0; i < items.Count; i++)
        {
            ContentNode item = (ContentNode)items[i];
            // Only the final item with code 11799 gets its advance set to int.MinValue.
            if (item.GetCode() == 11799 && i >= items.Count - 1)
                item.SetAdvance(int.MinValue);

            // A skipped item is not rendered, and its flag is reset so a later pass renders it
            // again.
            if (item.IsSkipped())
            {
                item.SetSkipped(false);
            }
            else if (!RenderFieldEnd(visitor, item) && !RenderContentControl(visitor, item) && !CollectPending(visitor, item) && !RenderCheckBox(visitor, item))
            {
                int code = item.GetCode();
                switch (code)
                {
                    case 9217:
                    case 10754:
                        // Spans with zero advance or zero length are not rendered.
                        if (item.GetAdvance() != 0 && item.GetLength() != 0)
                            new SpecialNameSpan(item).Accept(visitor);
                        break;
                    case 9244:
                    case 9245:
                        new SpecialItemLayout(item).Accept(visitor);
                        break;
                    case 0:
                        // Code 0 items that are not LinkNode are dropped.
                        if (item is LinkNode)
                            new DocumentBreakLayout(item).Accept(visitor);
                        break;
                    case 25604:
                        // The list number is rendered only when the number style is 0.
                        if (item.GetFormatting().GetListFormat().GetNumberStyle() == 0)
                            new ParagraphIndexLayout(item).Accept(visitor);
                        break;
                    case 12803:
                        new TabLayout2(item).Accept(visitor);
                        break;
                    default:
                        // ContentNode2 items become fields; other items render only when
                        // CharacterRules accepts their code and are otherwise dropped.
                        if (item is ContentNode2)
                            new FieldLayout(item).Accept(visitor);
                        else if (CharacterRules.IsRenderable(item.GetCode()))
                            new ItemLayout(item).Accept(visitor);
                        break;
                }
            }
        }

        visitor.VisitBorderLeave(this);
    }

    internal override float GetX()
    {
        // For example, an offset of 1500 with origin X 500 gives 1000 converted to points.
        return UnitConverter.ToPoints(Node.HorizontalOffset() - origin.X);
    }

    internal override float GetY()
    {
        return UnitConverter.ToPoints(Node.VerticalOffset() - origin.Y + GetRow().GetVerticalShift());
    }

    #endregion

    internal float GetExtent()
    {
        return UnitConverter.ToPoints(GetRow().GetLineWidth());
    }

    internal Paragraph2 GetRow()
    {
        return (Paragraph2)Node;
    }

    /// <summary>
    /// Claims only non-placeholder SpanNode items whose control type is CheckBox.
    /// </summary>
    private static bool RenderCheckBox(RenderVisitor visitor, ContentNode node)
    {
        if (node is SpanNode && !node.GetFlags().IsPlaceholder())
        {
            if (((SpanNode)node).GetControlType() != ContentControlKind.CheckBox)
                return false;
            new CheckBoxLayout(node).Accept(visitor);
            return true;
        }
        return false;
    }

    /// <summary>
    /// A placeholder span renders a field end, then every following item up to the enclosing
    /// field's end is marked skipped.
    /// </summary>
    private static bool RenderFieldEnd(RenderVisitor visitor, ContentNode node)
    {
        if (node is SpanNode && node.GetFlags().IsPlaceholder())
        {
            new FieldEndLayout(node).Accept(visitor);
            ContentNode end = FindFieldEnd(node);
            MarkSkipped(node, end);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Climbs GetParentContent until a parent is a FormFieldNode; throws if the root is reached
    /// first.
    /// </summary>
    private static ContentNode FindFieldEnd(ContentNode node)
    {
        for (; node != null; node = node.GetParentContent())
        {
            FormFieldNode field = node.GetParentContent() as FormFieldNode;
            if (field != null)
                return field.GetEnd();
        }
        throw new InvalidOperationException("Enclosing field not found.");
    }

    /// <summary>
    /// The cursor advances before reading, so start itself is not marked but end is; if end is
    /// never met, marking runs to the cursor's last item.
    /// </summary>
    private static void MarkSkipped(ContentNode start, ContentNode end)
    {
        NodeCursor cursor = start.GetDocument().GetLayout().CreateCursor();
        cursor.MoveTo(start);
        while (cursor.MoveNext())
        {
            start = (ContentNode)cursor.Current();
            start.SetSkipped(true);
            if (start == end)
                return;
        }
    }

    /// <summary>
    /// Non-bordered controls are rendered here but return false, so they still pass through the
    /// remaining helpers and the code switch.
    /// </summary>
    private static bool RenderContentControl(RenderVisitor visitor, ContentNode node)
    {
        ContentControlNode control = node as ContentControlNode;
        if (control == null)
            return false;

        control = ResolveControl(control);
        bool bordered = control.HasKnownType() && control.GetFlags().HasBorder();
        // Only Separator controls with a border also get a bordered layout and skip items up to
        // the parent's closing node.
        if (control.GetLockType() == LinkKind.Separator)
        {
            new ComplexFieldLayout(control).Accept(visitor);
            if (bordered)
            {
                new BorderedFieldLayout(control).Accept(visitor);
                MarkSkipped(control, control.GetParent().GetClosingNode());
            }
        }
        else
        {
            new ComplexFieldLayout(control).Accept(visitor);
        }
        return bordered;
    }

    /// <summary>
    /// When AdvanceCounter returns true the parent control is used in place of this one.
    /// </summary>
    private static ContentControlNode ResolveControl(ContentControlNode control)
    {
        if (!control.AdvanceCounter())
            return control;
        return (ContentControlNode)control.GetParent();
    }

    private bool CollectPending(RenderVisitor visitor, ContentNode node)
    {
        int code = node.GetCode();
        switch (code)
        {
            case 9217:
            case 10754:
                // These codes flush any buffer first and then return false, so the switch still
                // renders the item itself.
                if (collecting)
                    FlushPending(visitor);
                return false;
            case 0:
                if (node is SpanNode)
                {
                    // A code 0 SpanNode starts collecting and is consumed without rendering.
                    collecting = true;
                    return true;
                }
                // A FormFieldNode End item flushes the buffer while collecting and is itself
                // consumed.
                if (collecting && node is FormFieldNode && node.GetLockType() == LinkKind.End)
                {
                    FlushPending(visitor);
                    return true;
                }
                return false;
            case 12803:
            case 25604:
                return false;
            default:
                if (collecting && CharacterRules.IsRenderable(node.GetCode()))
                {
                    // While collecting, items whose first char is 8194 are buffered; any other
                    // renderable item flushes the buffer and is consumed without being rendered
                    // itself.
                    if (node.GetChars()[0] == 8194)
                        pendingItems.Add(node);
                    else
                        FlushPending(visitor);
                    return true;
                }
                return false;
        }
    }

    private void FlushPending(RenderVisitor visitor)
    {
        int count = pendingItems.Count;
        if (count > 0)
        {
            // Exactly five buffered items render as SpecialNameSpan with " "; three, for example,
            // render as three ItemLayout items.
            if (count == 5)
            {
                for (int i = 0; i < count; i++)
                {
                    SpecialNameSpan span = new SpecialNameSpan((ContentNode)pendingItems[i], " ");
                    span.Accept(visitor);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    new ItemLayout((ContentNode)pendingItems[i]).Accept(visitor);
                }
            }
            pendingItems.Clear();
        }
        // Collecting ends even when nothing was buffered.
        collecting = false;
    }
}
