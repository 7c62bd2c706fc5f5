/*
 * Keeps a pending range of changed nodes in a layout story and reflows it. InsertBetween and
 * RemoveNode edit the node sequence through one shared cursor, widen rangeStart and rangeEnd, and
 * count edits in changeCount. ReflowRange then recomputes hidden flags over the range, clears
 * layouts of hidden nodes, feeds nodes from an anchor back to rangeStart into a LayoutRecorder,
 * and resets the range. A null bound means the range reaches that end of the story. While
 * changeCount is zero, the first edit sets the bounds outright; later edits only widen them.
 */
using System;
using System.Collections;

internal sealed class NodeRangeTracker
{
    /// <summary>
    /// The context whose story is edited; its method_9(1) and method_10 calls bracket removals and
    /// recording.
    /// </summary>
    private readonly LayoutContext layoutContext;
    /// <summary>
    /// Pending range bounds; null means unbounded on that side, and their values are ignored while
    /// changeCount is zero.
    /// </summary>
    private ContentNode rangeStart;
    private ContentNode rangeEnd;
    /// <summary>
    /// Edits since the last reflow; zero means the next edit replaces the range rather than
    /// widening it, and ReflowRange skips recording.
    /// </summary>
    private int changeCount;
    /// <summary>
    /// Cursor shared by the editing and reflow methods, so most of them reposition it before use
    /// instead of relying on where the previous call left it.
    /// </summary>
    private readonly NodeCursor cursor;

    internal NodeRangeTracker(LayoutContext context)
    {
        this.layoutContext = context;
        this.cursor = this.layoutContext.method_25().method_21();
    }

    /// <summary>
    /// Inserts node after previous, or at the story start when previous is null. Node first
    /// receives the context through vmethod_4 and, when previous exists, inherits its owner link
    /// before entering the sequence.
    /// </summary>
    internal void InsertBetween(ContentNode previous, ContentNode node)
    {
        node.vmethod_4(this.layoutContext);
        if (previous == null)
        {
            this.cursor.method_6();
            this.cursor.method_18(node);
            this.cursor.method_5();
        }
        else
        {
            NodeRangeTracker.InheritOwner(previous, node);
            this.cursor.method_8(previous);
            this.cursor.method_19(node);
            this.cursor.method_4();
        }
        
        // ExpandRangeForInsert runs first so changeCount is already non-zero when
        // UpdateNestedOwners calls ExtendRange, which then only widens the range.
        this.ExpandRangeForInsert(previous, node);
        this.UpdateNestedOwners(node);
    }

    internal void RemoveNode(ContentNode node)
    {
        // The method_9(1) and method_10 pair sits in try/finally so the context is restored even
        // if a removal step throws.
        try
        {
            this.layoutContext.method_9(1);
            // MergeWithNext must run while the node is still in the sequence, because it finds the
            // neighbour by stepping the cursor from this node.
            if (CharacterRules.smethod_6(node.vmethod_45()))
            {
                this.MergeWithNext((ContentNode2)node);
            }
            
            node.vmethod_24();
            this.cursor.method_8(node);
            this.cursor.method_20();
            // The cursor now rests where the removal left it, and UpdateRangeAfterRemoval reads
            // that position to move the bounds.
            this.UpdateRangeAfterRemoval(node);
        }
        finally
        {
            this.layoutContext.method_10();
        }
    }

    internal void ReflowRange()
    {
        // The hidden-state and stale-layout passes run even with no pending edits; only recording
        // is skipped when changeCount is zero.
        this.UpdateHiddenStates();
        this.ClearStaleLayouts();
        if (this.SkipReflow())
        {
            return;
        }
        
        try
        {
            ContentNode anchor;
            LineBox lineBox;
            this.FindReflowAnchor(out anchor, out lineBox);
            LayoutRecorder recorder = new LayoutRecorder(lineBox, anchor);
            // Walks backwards from the anchor, handing each node to the recorder, and stops after
            // recording rangeStart or when the cursor cannot step back.
            while (true)
            {
                ContentNode current = (ContentNode)this.cursor.method_1();
                recorder.method_0(current);
                if (object.ReferenceEquals(current, this.rangeStart))
                {
                    break;
                }
                
                // If the cursor no longer sits on current, it is put back there so the backward
                // step continues from the node just recorded.
                if (!object.ReferenceEquals(current, this.cursor.method_1()))
                {
                    this.cursor.method_8(current);
                }
                
                if (!this.cursor.method_5())
                {
                    break;
                }
            }

            // After the walk, the recorder is finished with the line box of the node at rangeEnd.
            this.cursor.method_8(this.rangeEnd);
            ContentNode endNode = (ContentNode)this.cursor.method_1();
            recorder.method_1(endNode.method_61());
        }
        finally
        {
            // EndReflow closes the method_9(1) opened by SkipReflow and clears the range, even if
            // recording throws.
            this.EndReflow();
        }
    }

    /// <summary>
    /// Delegates the order test to the node's context through method_25().method_16; the range
    /// checks use it to decide whether a node lies outside a bound.
    /// </summary>
    internal static bool CompareOrder(ContentNode first, ContentNode second)
    {
        return first.vmethod_3().method_25().method_16(first, second);
    }

    /// <summary>
    /// Returns CompareOrder(rangeEnd, node); callers move rangeEnd to node when this is true. As a
    /// side effect, rangeEnd is replaced by its resolved node when method_51 is false.
    /// </summary>
    internal bool IsWithinEnd(ContentNode node)
    {
        if (!this.rangeEnd.method_51())
        {
            this.rangeEnd = NodeRangeTracker.ResolveAttachedNode(this.rangeEnd);
        }
        
        return NodeRangeTracker.CompareOrder(this.rangeEnd, node);
    }

    /// <summary>
    /// Same test with the arguments swapped; a true result makes callers move rangeStart to node,
    /// and rangeStart may be replaced by its resolved node.
    /// </summary>
    internal bool IsWithinStart(ContentNode node)
    {
        if (!this.rangeStart.method_51())
        {
            this.rangeStart = NodeRangeTracker.ResolveAttachedNode(this.rangeStart);
        }
        
        return NodeRangeTracker.CompareOrder(node, this.rangeStart);
    }

    /// <summary>
    /// When method_51 is false, follows method_52 while class1170_1 is set and stops at the first
    /// node whose method_82 is false; a node with method_51 true comes back unchanged.
    /// </summary>
    private static ContentNode ResolveAttachedNode(ContentNode node)
    {
        if (!node.method_51())
        {
            while (node.class1170_1 != null)
            {
                node = node.method_52();
                if (!node.method_82())
                {
                    break;
                }
            }
        }
        
        return node;
    }

    /// <summary>
    /// Widens the range to cover start through end. A null argument makes that side unbounded, and
    /// a null bound stays null because comparisons are only tried on non-null bounds.
    /// </summary>
    private void ExtendRange(ContentNode start, ContentNode end)
    {
        if (this.changeCount == 0)
        {
            this.rangeStart = start;
            this.rangeEnd = end;
        }
        else
        {
            if (start == null)
            {
                this.rangeStart = null;
            }
            else if (this.rangeStart != null && this.IsWithinStart(start))
            {
                this.rangeStart = start;
            }
            
            if (end == null)
            {
                this.rangeEnd = null;
            }
            else if (this.rangeEnd != null && this.IsWithinEnd(end))
            {
                this.rangeEnd = end;
            }
        }

        this.changeCount++;
    }

    /// <summary>
    /// Clears the layout (vmethod_24) of each visited node that has one and reports method_46,
    /// starting at rangeStart. Past rangeEnd it continues through nodes whose method_46 was true
    /// and stops after the first one where it was false, or when the cursor reaches the last node.
    /// </summary>
    private void ClearStaleLayouts()
    {
        this.MoveToNode(this.rangeStart, true);
        bool passedEnd = false;
        while (!this.cursor.method_11())
        {
            ContentNode node = (ContentNode)this.cursor.method_1();
            passedEnd = passedEnd || object.ReferenceEquals(node, this.rangeEnd);
            bool wasHidden = node.method_46();
            
            if (node.method_50() && node.method_46())
            {
                node.vmethod_24();
            }
            
            this.cursor.method_4();
            if (passedEnd && !wasHidden)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Recomputes hidden flags in one forward pass from rangeStart until rangeEnd. The
    /// FormatTracker receives each node before it is queried, so its method_1 and method_2 answers
    /// include the current node. Nodes of kind 21537 are settled one step late through
    /// AdjustParagraphMark, and collected frames are settled after the pass by UpdateFrameNodes.
    /// </summary>
    private void UpdateHiddenStates()
    {
        ContentNode node;
        bool hidden;
        FormatTracker tracker = new FormatTracker();
        LayoutOptions options;
        ContentNode2 previousParagraph;
        System.Collections.ArrayList frameNodes = new System.Collections.ArrayList();
        this.MoveToNode(this.rangeStart, true);
        previousParagraph = null;
        options = this.layoutContext.vmethod_9().method_51();

        while (!this.cursor.method_12())
        {
            node = (ContentNode)this.cursor.method_1();
            // With option method_0 set and method_4 clear, font flags method_48 or method_54 hide
            // the node; with both set, method_50 or method_56 do. With method_0 clear, no revision
            // hiding applies.
            bool revisionHidden = (node.method_66().method_48() || node.method_66().method_54()) && options.method_0() && !options.method_4() || (node.method_66().method_50() || node.method_66().method_56()) && options.method_0() && options.method_4();
            // Font hiding through method_44 counts only when the context's method_10 is false.
            bool formatHidden = !this.layoutContext.vmethod_9().method_10() && node.method_66().method_44();
            hidden = revisionHidden || formatHidden;
            // Tested before the cursor moves, so the loop stops after processing rangeEnd rather
            // than before it.
            bool isLast = object.ReferenceEquals(this.rangeEnd, this.cursor.method_1());
            tracker.method_0(node);
            
            if (node is StructureNode)
            {
                // Markers and story ends also take the tracker's method_1 result; the remaining
                // structure nodes go through the type-specific branches.
                if (!(node is MarkerNode) && !(node is StoryEndNode))
                {
                    if (node is SpanNode)
                    {
                        node.method_47(hidden || tracker.method_2());
                    }
                    else if (node is FormFieldNode)
                    {
                        // A start form field takes the tracker's state; other parts copy the
                        // method_46 state of the node from method_113, which keeps linked parts in
                        // step.
                        node.method_47(node.vmethod_51() == LinkKind.Start ? tracker.method_1() : ((FormFieldNode)node).method_113().method_46());
                        node.vmethod_85(revisionHidden || node.vmethod_51() == LinkKind.Single || !FormatTracker.smethod_0((FormFieldNode)node));
                    }
                    else if (node is FrameNode)
                    {
                        // Looks ahead past LinkNode entries. A frame whose first following
                        // non-link node has kind 21788 is remembered for UpdateFrameNodes, which
                        // needs the flags of later nodes to be settled first.
                        NodeCursor lookahead = this.cursor.method_21();
                        while (lookahead.method_4())
                        {
                            ContentNode next = (ContentNode)lookahead.method_1();
                            if (!(next is LinkNode))
                            {
                                if (next.vmethod_45() == 21788)
                                {
                                    frameNodes.Add(this.cursor.method_1());
                                }
                                
                                break;
                            }
                        }
                    }
                    else
                    {
                        node.method_47(false);
                        if (hidden)
                        {
                            node.vmethod_85(true);
                        }
                    }
                }
                else
                {
                    hidden = hidden || tracker.method_1();
                    if (node is MarkerNode)
                    {
                        node.method_47(hidden);
                    }
                    else
                    {
                        node.vmethod_85(hidden);
                    }
                }
            }
            else if (CharacterRules.smethod_10(node.vmethod_45()))
            {
                // Kind 25604 nodes are also hidden when their RenderContext's
                // method_125().vmethod_7() is true.
                bool shapeHidden = node.vmethod_45() == 25604 && ((RenderContext)node).method_125().vmethod_7();
                node.method_47(shapeHidden || hidden || tracker.method_1());
                NodeRangeTracker.ShowNonEmptyMarker(node);
            }
            else
            {
                bool nodeHidden = tracker.method_1();
                if (node.vmethod_45() == 21537)
                {
                    // The previous kind-21537 node is adjusted now that the next one is known; the
                    // last one is handled after the loop with null.
                    NodeRangeTracker.AdjustParagraphMark(previousParagraph, (ContentNode2)node);
                    previousParagraph = (ContentNode2)node;
                    if (!nodeHidden)
                    {
                        if (hidden)
                        {
                            // At the first node, or right after a text run or story end in a
                            // footnote, endnote or comment story, the node stays visible but still
                            // gets vmethod_85(true).
                            if (!this.IsAtNoteStoryStart())
                            {
                                nodeHidden = true;
                                // When method_44 differs from the previous node's value, the
                                // result follows the nearest earlier node whose method_46 is
                                // false: hidden only if that node passes smethod_13. If no such
                                // node exists, it stays hidden.
                                if (((ContentNode)this.cursor.method_2()).method_44() != node.method_44())
                                {
                                    NodeCursor lookback = this.cursor.method_21();
                                    while (lookback.method_5())
                                    {
                                        ContentNode previous = (ContentNode)lookback.method_1();
                                        if (!previous.method_46())
                                        {
                                            nodeHidden = CharacterRules.smethod_13(previous.vmethod_45());
                                            break;
                                        }
                                    }
                                }
                            }
                            
                            node.vmethod_85(true);
                        }
                    }
                }
                
                node.method_47(nodeHidden);
                if (!nodeHidden)
                {
                    if (hidden)
                    {
                        node.vmethod_85(true);
                    }
                }
            }

            // With option method_0 clear and method_6 set, a font method_48 flag hides the node
            // regardless of the branches above.
            if (!options.method_0() && options.method_6() && node.method_66().method_48())
            {
                node.method_47(true);
            }
            
            if (isLast)
            {
                break;
            }
            
            this.cursor.method_4();
        }

        this.UpdateFrameNodes(frameNodes);
        // The last kind-21537 node in the range has no known successor, so AdjustParagraphMark
        // searches ahead for one.
        NodeRangeTracker.AdjustParagraphMark(previousParagraph, null);
    }

    /// <summary>
    /// Un-hides a node with method_46 set, font method_44 set and method_112().method_87() false
    /// when its own method_112().method_38() is true or the next node's is. With nextParagraph
    /// null, the next node is the first later one passing smethod_13 whose method_87 is false or
    /// whose font method_44 is false; nodes failing both are skipped.
    /// </summary>
    private static void AdjustParagraphMark(ContentNode2 paragraph, ContentNode2 nextParagraph)
    {
        if (paragraph != null && paragraph.method_46() && paragraph.method_66().method_44() && !paragraph.method_112().method_87())
        {
            if (paragraph.method_112().method_38())
            {
                NodeRangeTracker.ClearHiddenFormatting(paragraph);
            }
            else
            {
                if (nextParagraph == null)
                {
                    NodeCursor lookahead = paragraph.vmethod_3().method_25().method_21();
                    lookahead.method_8(paragraph);
                    while (lookahead.method_4())
                    {
                        ContentNode next = (ContentNode)lookahead.method_1();
                        if (CharacterRules.smethod_13(next.vmethod_45()))
                        {
                            nextParagraph = (ContentNode2)next;
                            if (!nextParagraph.method_112().method_87() || !nextParagraph.method_66().method_44())
                            {
                                break;
                            }
                            
                            nextParagraph = null;
                        }
                    }
                }
                
                if (nextParagraph != null && nextParagraph.method_112().method_38())
                {
                    NodeRangeTracker.ClearHiddenFormatting(paragraph);
                }
            }
        }
    }

    /// <summary>
    /// Clears the method_47 flag, then writes back a font copy from smethod_4 with method_45 and
    /// method_47 set false, converted through smethod_5.
    /// </summary>
    private static void ClearHiddenFormatting(ContentNode2 paragraph)
    {
        paragraph.method_47(false);
        FontFormat format = FontFormat.smethod_4(paragraph.method_66());
        format.method_45(false);
        format.method_47(false);
        paragraph.method_67(FontFormat.smethod_5(format));
    }

    /// <summary>
    /// Each remembered frame is set with method_47(true) and keeps that setting only if the first
    /// later node that is neither method_46 nor vmethod_84 nor kind 21788 has kind 21537, or if no
    /// such node exists. Example: a frame, then a hidden node, then a visible kind-21537 node
    /// leaves the flag true.
    /// </summary>
    private void UpdateFrameNodes(System.Collections.ArrayList frameNodes)
    {
        if (frameNodes.Count == 0)
        {
            return;
        }
        
        NodeCursor lookahead = this.cursor.method_21();
        foreach (ContentNode frameNode in frameNodes)
        {
            lookahead.method_8(frameNode);
            frameNode.method_47(true);
            while (lookahead.method_4())
            {
                ContentNode next = (ContentNode)lookahead.method_1();
                if (!next.method_46() && !next.vmethod_84() && next.vmethod_45() != 21788)
                {
                    if (next.vmethod_45() != 21537)
                    {
                        frameNode.method_47(false);
                    }
                    
                    break;
                }
            }
        }
    }

    /// <summary>
    /// True at the first node of the story. In footnote, endnote and comment stories, it is also
    /// true when the preceding node is a TextRunNode or StoryEndNode.
    /// </summary>
    private bool IsAtNoteStoryStart()
    {
        if (this.cursor.method_10())
        {
            return true;
        }
        
        Aspose.Words.StoryType storyType = this.layoutContext.vmethod_37();
        switch (storyType)
        {
            case Aspose.Words.StoryType.Footnotes:
            case Aspose.Words.StoryType.Endnotes:
            case Aspose.Words.StoryType.Comments:
                ContentNode previous = (ContentNode)this.cursor.method_2();
                return previous is TextRunNode || previous is StoryEndNode;
            default:
                return false;
        }
    }

    /// <summary>
    /// A null node places the cursor on the last node when toEnd is true, otherwise on the first,
    /// and returns the node the cursor then holds. If method_9 cannot place the cursor on a given
    /// node, the node from ResolveAttachedNode is returned without moving the cursor there.
    /// </summary>
    private ContentNode MoveToNode(ContentNode node, bool toEnd)
    {
        if (!(node != null ? this.cursor.method_9(node) : toEnd ? this.cursor.method_7() : this.cursor.method_6()))
        {
            node = NodeRangeTracker.ResolveAttachedNode(node);
        }
        
        if (node == null)
        {
            return (ContentNode)this.cursor.method_1();
        }
        
        return node;
    }

    /// <summary>
    /// Picks where the backward recording walk begins; a null rangeStart first becomes the first
    /// node. rangeEnd moves forward to the first node with a layout (method_50), whose line box is
    /// used, and the cursor steps back one unless it is at the first node.
    /// </summary>
    private void FindReflowAnchor(out ContentNode anchor, out LineBox lineBox)
    {
        if (this.rangeStart == null)
        {
            this.cursor.method_6();
            this.rangeStart = (ContentNode)this.cursor.method_1();
        }
        
        this.rangeEnd = this.MoveToNode(this.rangeEnd, true);
        while (!this.rangeEnd.method_50())
        {
            if (this.cursor.method_11())
            {
                break;
            }
            
            this.cursor.method_4();
            this.rangeEnd = (ContentNode)this.cursor.method_1();
        }

        anchor = this.rangeEnd;
        if (anchor.method_50())
        {
            lineBox = anchor.method_61();
            if (!this.cursor.method_10())
            {
                this.cursor.method_5();
                return;
            }
        }
        else
        {
            // With no laid-out node before the story end, EnsureTrailingParagraph may insert a
            // node, which ExpandRangeForInsert makes rangeEnd; that node is laid out and anchor is
            // null.
            if (this.cursor.method_11())
            {
                this.EnsureTrailingParagraph();
                lineBox = this.CreateLayout((ContentNode2)this.rangeEnd);
                anchor = null;
                return;
            }
            
            anchor = (ContentNode)this.cursor.method_2();
            lineBox = anchor.method_61();
            // Without a line box on the previous node, the first one found on a later node is
            // used; if none exists, lineBox stays null.
            if (lineBox == null)
            {
                NodeCursor lookahead = this.cursor.method_21();
                while (lookahead.method_4())
                {
                    ContentNode next = (ContentNode)lookahead.method_1();
                    if (next.method_50())
                    {
                        lineBox = next.method_61();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends a kind-21639 node after the last node, unless the last node already has that kind or
    /// passes smethod_7 in a note, comment or separator story. The new node uses Times New Roman
    /// with method_20(0) and multiple line spacing with method_28(1), built from the page context's
    /// method_28 and method_27 values.
    /// </summary>
    private void EnsureTrailingParagraph()
    {
        if (!this.cursor.method_11())
        {
            return;
        }
        
        ContentNode lastNode = (ContentNode)this.cursor.method_1();
        if (21639 == lastNode.vmethod_45())
        {
            return;
        }
        
        if (CharacterRules.smethod_7(lastNode.vmethod_45()))
        {
            switch (this.layoutContext.vmethod_37())
            {
                case Aspose.Words.StoryType.Footnotes:
                case Aspose.Words.StoryType.Endnotes:
                case Aspose.Words.StoryType.Comments:
                case Aspose.Words.StoryType.FootnoteSeparator:
                case Aspose.Words.StoryType.FootnoteContinuationSeparator:
                case Aspose.Words.StoryType.EndnoteSeparator:
                case Aspose.Words.StoryType.EndnoteContinuationSeparator:
                    return;
            }
        }

        ContentNode2 paragraph = new ContentNode2(21639, null);
        paragraph.method_45(0);
        PageContext pageContext = this.layoutContext.vmethod_2();
        FontFormat fontFormat = new FontFormat(pageContext.method_28(), pageContext.method_27());
        fontFormat.method_14("Times New Roman");
        fontFormat.method_20(0);
        paragraph.method_67(FontFormat.smethod_5(fontFormat));
        LineBreakInfo lineBreakInfo = new LineBreakInfo(pageContext.method_28());
        lineBreakInfo.method_53(Aspose.Words.LineSpacingRule.Multiple);
        lineBreakInfo.method_28(1);
        paragraph.method_113(LineBreakInfo.smethod_5(lineBreakInfo));
        this.InsertBetween(lastNode, paragraph);
    }

    /// <summary>
    /// Kinds 21779 and 21788 are set with method_47(true) when method_44 is positive; zero or less
    /// leaves the caller's setting.
    /// </summary>
    private static void ShowNonEmptyMarker(ContentNode node)
    {
        switch (node.vmethod_45())
        {
            case 21779:
            case 21788:
                if (0 < node.method_44())
                {
                    node.method_47(true);
                }
                
                break;
        }
    }

    /// <summary>
    /// True means there is nothing to record. Otherwise this opens method_9(1), which EndReflow
    /// closes in ReflowRange's finally block.
    /// </summary>
    private bool SkipReflow()
    {
        if (this.changeCount == 0)
        {
            return true;
        }
        else
        {
            this.layoutContext.method_9(1);
            return false;
        }
    }

    private void EndReflow()
    {
        this.layoutContext.method_10();
        this.changeCount = 0;
        this.rangeStart = null;
        this.rangeEnd = null;
    }

    /// <summary>
    /// Example: with range [A, C] and changeCount 2, inserting X after C makes rangeEnd X, and
    /// inserting at the start (previous null) makes rangeStart X. Any other position widens a
    /// non-null bound only when X lies outside it.
    /// </summary>
    private void ExpandRangeForInsert(ContentNode previous, ContentNode node)
    {
        if (this.changeCount == 0)
        {
            this.rangeStart = this.rangeEnd = node;
        }
        else if (previous == null)
        {
            this.rangeStart = node;
        }
        else if (object.ReferenceEquals(previous, this.rangeEnd))
        {
            this.rangeEnd = node;
        }
        else
        {
            if (this.rangeEnd != null && this.IsWithinEnd(node))
            {
                this.rangeEnd = node;
            }
            
            if (this.rangeStart != null && this.IsWithinStart(node))
            {
                this.rangeStart = node;
            }
        }

        this.changeCount++;
    }

    private void MergeWithNext(ContentNode2 paragraph)
    {
        // Repeats the smethod_6 check, then passes the node after paragraph to method_110; a
        // paragraph with no following node is left alone.
        if (!CharacterRules.smethod_6(paragraph.vmethod_45()))
        {
            return;
        }
        
        this.cursor.method_8(paragraph);
        if (!this.cursor.method_4())
        {
            return;
        }
        
        ContentNode2 neighbour = (ContentNode2)this.cursor.method_1();
        paragraph.method_110(neighbour);
    }

    private LineBox CreateLayout(ContentNode2 paragraph)
    {
        return this.layoutContext.CreateLayout(paragraph);
    }

    /// <summary>
    /// Reads the cursor after removal. If method_13 is true, the range is cleared and changeCount
    /// is reset without counting the edit. If method_14 is true, the end becomes unbounded.
    /// Otherwise the end moves to the cursor's node when needed, and the start becomes the node
    /// before it, or null at the first node.
    /// </summary>
    private void UpdateRangeAfterRemoval(ContentNode removed)
    {
        if (this.cursor.method_13())
        {
            this.rangeStart = null;
            this.rangeEnd = null;
            this.changeCount = 0;
            return;
        }
        else if (this.cursor.method_14())
        {
            this.rangeEnd = null;
            if (object.ReferenceEquals(this.rangeStart, removed) || this.changeCount == 0 && this.cursor.method_7())
            {
                this.rangeStart = (ContentNode)this.cursor.method_1();
            }
        }
        else
        {
            ContentNode current = (ContentNode)this.cursor.method_1();
            if (this.changeCount == 0 || object.ReferenceEquals(this.rangeEnd, removed) || this.rangeEnd != null && this.IsWithinEnd(current))
            {
                this.rangeEnd = current;
            }

            if (this.rangeStart != null || this.changeCount == 0)
            {
                if (this.cursor.method_10())
                {
                    this.rangeStart = null;
                }
                else if (this.changeCount == 0 || object.ReferenceEquals(this.rangeStart, removed) || this.IsWithinStart(current))
                {
                    this.cursor.method_5();
                    this.rangeStart = (ContentNode)this.cursor.method_1();
                }
            }
        }

        this.changeCount++;
    }

    /// <summary>
    /// A node placed right after a linked start whose partner is a different node is owned by that
    /// start; otherwise it shares previous's method_48 owner.
    /// </summary>
    private static void InheritOwner(ContentNode previous, ContentNode node)
    {
        if (previous == null)
        {
            return;
        }
        
        if (previous.vmethod_51() == LinkKind.Start && GetLinkedPartner(previous) != null && !object.ReferenceEquals(GetLinkedPartner(previous), node))
        {
            node.method_49(previous);
        }
        else
        {
            node.method_49(previous.method_48());
        }
    }

    /// <summary>
    /// For a linked start or end, walks forward from the start to its partner end, rewriting the
    /// method_49 owner of each node passed, then widens the range over the pair. Example: S a T b
    /// T' E gives a, T and T' owner S, and b owner T. E takes the first owner in S's method_48
    /// chain whose partner end was not met during the walk.
    /// </summary>
    private void UpdateNestedOwners(ContentNode node)
    {
        if (GetLinkedPartner(node) != null && (LinkKind.Start == node.vmethod_51() || LinkKind.End == node.vmethod_51()))
        {
            ContentNode endNode = node.vmethod_51() == LinkKind.End ? node : node.vmethod_53();
            ContentNode startNode = node.vmethod_51() == LinkKind.Start ? node : node.vmethod_53();
            System.Collections.Hashtable openStarts = new System.Collections.Hashtable();
            System.Collections.Hashtable closedEnds = new System.Collections.Hashtable();
            System.Collections.Stack startStack = new System.Collections.Stack();
            this.cursor.method_8(startNode);
            while (this.cursor.method_4())
            {
                ContentNode current = (ContentNode)this.cursor.method_1();
                ContentNode partner = NodeRangeTracker.GetLinkedPartner(current);
                ContentNode owner = null;
                if (LinkKind.End == current.vmethod_51())
                {
                    closedEnds.Add(current, null);
                    if (partner != null && openStarts.ContainsKey(partner))
                    {
                        openStarts.Remove(partner);
                    }
                }

                if (openStarts.Count > 0)
                {
                    // Starts that have already been closed are popped, so the peeked owner is the
                    // innermost start that is still open.
                    while (startStack.Count > 0)
                    {
                        owner = (ContentNode)startStack.Peek();
                        if (openStarts.ContainsKey(owner))
                        {
                            break;
                        }
                        
                        owner = null;
                        startStack.Pop();
                    }
                }

                if (object.ReferenceEquals(current, endNode))
                {
                    if (owner == null)
                    {
                        owner = startNode.method_48();
                        while (owner != null)
                        {
                            if (!closedEnds.ContainsKey(owner.vmethod_53()))
                            {
                                break;
                            }

                            owner = owner.method_48();
                        }
                    }

                    current.method_49(owner);
                    break;
                }
                
                current.method_49(owner == null ? startNode : owner);
                if (partner != null && LinkKind.Start == current.vmethod_51())
                {
                    startStack.Push(current);
                    openStarts.Add(current, partner);
                }
            }

            this.ExtendRange(startNode, endNode);
        }
    }

    /// <summary>
    /// A partner counts only when vmethod_48 is positive; otherwise the node is treated as
    /// unlinked.
    /// </summary>
    private static ContentNode GetLinkedPartner(ContentNode node)
    {
        if (node.vmethod_53() != null && node.vmethod_48() > 0)
        {
            return node.vmethod_53();
        }
        
        return null;
    }

    /// <summary>
    /// Empty hook; ConditionalAttribute keeps calls to it, and to the two hooks below, only in
    /// builds that define DEBUG.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    internal static void DebugDumpState(object[] args)
    {
    }

    [System.Diagnostics.Conditional("DEBUG")]
    internal static void DebugCheckState(object[] args)
    {
    }

    [System.Diagnostics.Conditional("DEBUG")]
    internal static void DebugLogState(object[] args)
    {
    }
}
