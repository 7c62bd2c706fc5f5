/*
 * Lays out a run of table rows, from a first to a last RowLayout, as one layout item and computes
 * its rectangle. Create picks the rows, and the constructor hands the table and both rows to
 * LayoutItemBase. LayoutCells attaches each row to this item. ComputeBounds derives left from
 * alignment and borders, top through GetTop, and height from the row span, then passes the
 * rectangle to method_34 and refits the height if the top moved. FitHeight and TryPlaceInColumn
 * set relayoutRequired, which IsRelayoutRequired reads back, and TryPlaceInColumn may call
 * method_4 with the last row that fits. ClampHeight, ClampHorizontal and GetBorderBounds adjust
 * the rectangle for row height rules, column edges and borders.
 */
using System;
using System.Drawing;
using Aspose.Words;
using Aspose.Words.Drawing;

internal sealed class FloatingShapeLayout : LayoutItemBase {
    /// <summary>
    /// Set by FitHeight on each fitting pass. Cleared by Reset and at the start of ComputeBounds,
    /// so it only reflects the most recent fit.
    /// </summary>
    private bool relayoutRequired;
    /// <summary>
    /// Computed once from 19d and returned unchanged by Spacing.
    /// </summary>
    private static readonly int defaultSpacing = UnitConverter.smethod_65(19d);
    
    private FloatingShapeLayout(TableContext table, RowLayout firstRow, RowLayout lastRow) : 
            base(table, table.method_22().method_28(), GetFirstNode(table, firstRow), GetLastNode(table, lastRow)) {
        this.method_10();
    }
    
    internal static FloatingShapeLayout Create(LayoutNode node) {
        // Only nodes for which smethod_16 is negative get a layout; the cast below throws if such
        // a node is not a RowLayout.
        if ((NodeUtils.smethod_16(node) >= 0)) {
            return null;
        }
        RowLayout row = ((RowLayout)(node));
        // Reference comparison: when the first row's table is the same object reached through the
        // container chain, the last row is the container's method_22 node; otherwise it is taken
        // from the table's method_25().method_28().
        RowLayout lastRow = ((((object)(row.method_42().method_24())) 
                        == ((object)(row.vmethod_12().method_22().vmethod_7().vmethod_7()))) ? ((RowLayout)(row.vmethod_12().method_22())) : row.method_42().method_24().method_25().method_28());
        return new FloatingShapeLayout(row.method_42().method_24(), row, lastRow);
    }
    
    internal override void LayoutCells() {
        // Walks from the first node through vmethod_56 and stops after the last node or at the end
        // of the chain. Every element must be a RowLayout, or the cast throws.
        for (LayoutElement element = ((LayoutElement)(this.method_2())); element != null; element = element.vmethod_56()) {
            element.method_8(this.method_2().vmethod_12());
            RowLayout row = ((RowLayout)(element));
            row.method_37(this);
            LayoutUtils.smethod_0(row);
            // When method_1 is false, method_4 gets the table's method_25().vmethod_14(), the same
            // node GetLastNode falls back to. The break test that follows uses method_3 after this
            // call.
            if (!this.method_3().method_1()) {
                this.method_4(((TableContext)(this.method_5())).method_25().vmethod_14());
            }
            if (((object)element == (object)this.method_3())) {
                break;
            }
        }
        LayoutUtils.smethod_6(((RowLayout)(this.method_2())));
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal override int ShapeKind() {
        return 21595;
    }
    
    internal override int ComputeVerticalSpace() {
        RowLayout row = ((RowLayout)(this.method_2()));
        // Returns 0 unless both tests pass. Otherwise the result is offset plus the end of the
        // nearest earlier sibling for which smethod_7 is false, or the container's vmethod_45 if
        // no such sibling exists. Example: vmethod_29 1000 and vmethod_37 200 with offset 50 gives
        // 1250.
        if ((row.method_4() 
                    && row.vmethod_7().method_6())) {
            int offset;
            if ((this.method_11() == false)) {
                Point position = this.method_2().vmethod_12().vmethod_40();
                offset = position.Y;
            }
            else {
                offset = 0;
            }
            LayoutNode previous = this.method_2().vmethod_18();
            // Skips back over siblings for which smethod_7 is true.
            for (; (previous != null); previous = previous.vmethod_18()) {
                if ((NodeUtils.smethod_7(previous) == false)) {
                    break;
                }
            }
            if ((previous == null)) {
                return (this.method_2().vmethod_12().vmethod_45() + offset);
            }
            else {
                return (((previous.vmethod_29() + previous.vmethod_37()) 
                            + offset));
            }
        }
        return 0;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal override int Spacing() {
        return FloatingShapeLayout.defaultSpacing;
    }
    
    internal bool ShouldAvoidOverlap() {
        // Three early exits: when the method_31 container's method_0().method_62() is set, when
        // vmethod_39 is false, or when method_33 exceeds 1 while method_11 is false. Only if none
        // applies does FitHeight measure against page.method_48 and try TryPlaceInColumn.
        if (this.method_31().method_0().method_62()) {
            return false;
        }
        if ((this.method_2().vmethod_3().vmethod_39() == false)) {
            return false;
        }
        SectionLayout section = ((SectionLayout)(this.method_2().vmethod_7().method_15()));
        if (((section.method_38().method_33() > 1) 
                    && (this.method_11() == false))) {
            return false;
        }
        return true;
    }
    
    internal bool FitsBeforeRow(LayoutRectangle bounds) {
        // True only for a row-positioned item with method_12 set and method_11 clear, whose row is
        // not the page's method_39().method_35(), and whose bounds.method_10 lies beyond
        // page.method_48.
        if (((this.method_12() == false) 
                    || this.method_11())) {
            return false;
        }
        RowLayout row = ((RowLayout)(this.method_2()));
        if ((row.method_63() == false)) {
            return false;
        }
        PageLayout page = ((PageLayout)(this.method_31()));
        if ((page.method_39().method_35() == row)) {
            return false;
        }
        if ((bounds.method_10() <= page.method_48())) {
            return false;
        }
        return true;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    protected override bool ShouldUseOffset() {
        // The offset is skipped only for an item in the main text story that is positioned
        // relative to the paragraph.
        return ((this.IsInMainText() == false) 
                    || (this.method_30().method_40() != RelativeVerticalPosition.Paragraph));
    }
    
    private bool IsInMainText() {
        return (((TableContext)(this.method_5())).vmethod_3().vmethod_37() == StoryType.MainText);
    }
    
    protected override int GetTopOffset() {
        int offset = base.GetTopOffset();
        TableContext table = ((TableContext)(this.method_5()));
        bool outsideMainText = (IsInMainText() == false);
        // When this holds outside the main text and story.method_31 is false, the base offset is
        // replaced rather than added to.
        bool anchoredToParagraph = ((table.method_0().method_52() 
                    && (this.method_30().method_40() == RelativeVerticalPosition.Paragraph)));
        if ((outsideMainText 
                    && anchoredToParagraph)) {
            StoryLayout story = ((StoryLayout)(table.vmethod_3()));
            if ((story.method_31() == false)) {
                offset = (this.method_40().method_43().vmethod_29() 
                            + this.method_40().method_52().method_38().method_31());
            }
        }
        return offset;
    }
    
    internal void UpdateBounds() {
        if ((this.method_20() == false)) {
            return;
        }
        // Keeps the current left, top and width from method_16 and recomputes only the height as
        // the last row's method_14 minus the first row's vmethod_29, the same formula
        // ComputeBounds uses.
        LayoutRectangle bounds = new LayoutRectangle(this.method_16().method_5(), this.method_16().method_9(), this.method_16().method_7(), (this.method_3().method_14() - this.method_2().vmethod_29()));
        this.method_26(bounds);
    }
    
    internal override void Reset() {
        base.Reset();
        this.relayoutRequired = false;
    }
    
    protected override LayoutRectangle ComputeBounds() {
        int left;
        TableContext table = ((TableContext)(this.method_5()));
        int width = PageUtils.smethod_14(table);
        left = this.method_37(width);
        // Border corrections apply only when method_11 is false. With Page-relative Left or Right
        // alignment, left loses the left border via smethod_2, gains the right border via
        // smethod_3, then subtracts method_21 for Left or adds method_25 for Right. Other Right
        // alignments add one border measure, and alignments other than Center on tables where
        // method_47 is false subtract one.
        if ((this.method_11() == false)) {
            if (((this.method_30().method_36() == RelativeHorizontalPosition.Page) 
                        && ((this.method_30().method_34() == HorizontalAlignment.Left) 
                        || (this.method_30().method_34() == HorizontalAlignment.Right)))) {
                left = (left - BorderMetrics.smethod_2(table.method_24().method_22()));
                left = (left + BorderMetrics.smethod_3(table.method_24().method_23().method_27()));
                left = (left 
                            + ((this.method_30().method_34() == HorizontalAlignment.Left) ? (-this.method_30().method_21()) : this.method_30().method_25()));
            }
            else if ((this.method_30().method_34() == HorizontalAlignment.Right)) {
                BorderLayout border = (table.method_47() ? table.method_24().method_22() : table.method_24().method_23().method_27());
                left = (left + (border.method_51() ? BorderMetrics.smethod_2(border) : BorderMetrics.smethod_3(border)));
            }
            else if (((this.method_30().method_34() != HorizontalAlignment.Center) 
                        && (table.method_47() == false))) {
                left = (left - (table.method_24().method_22().method_51() ? BorderMetrics.smethod_3(table.method_24().method_22()) : BorderMetrics.smethod_2(table.method_24().method_22())));
            }
        }
        left = (left + this.GetAlignmentIndent());
        int height = (this.method_3().method_14() - this.method_2().vmethod_29());
        // Cleared here because GetTop reaches FitHeight, which sets the flag for this pass.
        this.relayoutRequired = false;
        int top = this.GetTop(height);
        // Recomputed because GetTop can reach TryPlaceInColumn's method_4 call, so this height
        // reflects the row range as it stands after that call.
        height = (this.method_3().method_14() - this.method_2().vmethod_29());
        LayoutRectangle bounds = new LayoutRectangle(left, top, width, height);
        LayoutRectangle placed = this.method_34(bounds);
        // If method_34 moved the top, the height is fitted again against the new top, and the
        // rectangle is rebuilt only when the fitted value differs.
        if ((bounds.method_9() != placed.method_9())) {
            int fittedHeight = this.FitHeight(height, placed.method_9());
            if ((height != fittedHeight)) {
                placed = new LayoutRectangle(placed.method_5(), placed.method_9(), placed.method_7(), fittedHeight);
            }
        }
        return placed;
    }
    
    internal override void ApplyFrameToCells() {
        LayoutItemBase previousItem = null;
        // Visits every row of every cell. The breaker call runs once per change of owning item, so
        // consecutive rows that share an item trigger it once.
        for (CellLayout cell = ((CellLayout)(this.method_2().vmethod_7())); (cell != null); cell = cell.method_25()) {
            for (RowLayout row = cell.method_27(); (row != null); row = row.method_45()) {
                if (((row.method_36() != previousItem) 
                            && (row.method_36() != null))) {
                    // An item with method_11 set takes its breaker from the row's ColumnLayout2
                    // container; otherwise it comes from row.method_6().method_64().
                    LineBreaker breaker = ((row.method_36().method_11() ? ((ColumnLayout2)(row.vmethod_12())).method_58() : row.method_6().method_64()));
                    breaker.method_6(row.method_36().method_5());
                    previousItem = row.method_36();
                    LayoutContent content = row.vmethod_12();
                    // Climbs through enclosing cells until it finds an outer row that has its own
                    // item. That item then re-applies its frame recursively, and the climb stops
                    // there.
                    while ((content.vmethod_11() == NodeKind.Cell)) {
                        RowLayout outerRow = ((ColumnLayout2)(content)).method_57();
                        if ((outerRow.method_36() != null)) {
                            outerRow.method_36().ApplyFrameToCells();
                            break;
                        }
                        content = outerRow.vmethod_12();
                    }
                }
            }
        }
    }
    
    private int GetTop(int height) {
        // Called for its effect on relayoutRequired even when the result is unused, which happens
        // when the row is not positioned.
        int fittedHeight = this.ComputeFittedHeight(height);
        if (this.IsRowPositioned()) {
            return this.method_42(fittedHeight);
        }
        if ((this.method_31().vmethod_11() != NodeKind.Page)) {
            return this.method_31().vmethod_45();
        }
        return ((PageLayout)(this.method_31())).method_46();
    }
    
    private bool IsRowPositioned() {
        return ((RowLayout)(this.method_2())).method_63();
    }
    
    private int ComputeFittedHeight(int height) {
        // Items with method_11 set keep the given height and leave relayoutRequired untouched.
        if (this.method_11()) {
            return height;
        }
        int top;
        if (this.IsRowPositioned()) {
            top = this.ComputeVerticalSpace();
            if ((this.method_30().method_40() == RelativeVerticalPosition.Paragraph)) {
                // Negative method_15 values are ignored. Example: space 1250 plus method_15 200
                // gives 1450, while method_15 -100 leaves 1250.
                top = (top + System.Math.Max(0, this.method_30().method_15()));
            }
        }
        else {
            PageLayout page = ((PageLayout)(this.method_31()));
            top = page.method_46();
        }
        return this.FitHeight(height, top);
    }
    
    private int FitHeight(int height, int top) {
        // The early returns leave relayoutRequired as ComputeBounds set it.
        if (this.method_11()) {
            return height;
        }
        if ((this.method_12() == false)) {
            return height;
        }
        PageLayout page = ((PageLayout)(this.method_31()));
        bool avoidOverlap = this.ShouldAvoidOverlap();
        bool notParagraphAnchored = (this.IsRowPositioned() 
                    && (this.method_30().method_40() != RelativeVerticalPosition.Paragraph));
        // page.method_14 is used only when overlap is not avoided and the row is positioned but
        // not paragraph-relative; every other case uses page.method_48.
        int limit = ((avoidOverlap || (notParagraphAnchored == false)) ? page.method_48() : page.method_14());
        int available = (limit - top);
        if ((avoidOverlap 
                    && (available >= 0))) {
            // TryPlaceInColumn is evaluated first, so it runs even for items that are not
            // paragraph-relative. Those items never request a relayout on this branch.
            bool placed = (this.TryPlaceInColumn(available) 
                        || (this.method_30().method_40() != RelativeVerticalPosition.Paragraph));
            this.relayoutRequired = (placed == false);
        }
        else {
            // Example: limit 15000, top 14000 and height 1200 give available 1000, which is less
            // than 1200, so relayoutRequired becomes true.
            bool fits = (available >= height);
            this.relayoutRequired = (fits == false);
        }
        // Outside the early returns, the given height does not affect the result. It is the last
        // row's vmethod_29 plus vmethod_35 minus the first row's vmethod_29: 1800 + 300 - 1000
        // gives 1100.
        return (((this.method_3().vmethod_29() + this.method_3().vmethod_35()) 
                    - this.method_2().vmethod_29()));
    }
    
    internal bool TryPlaceInColumn(int available) {
        // A negative space is treated as 0, so only rows that partly fit through LineFitUtils can
        // succeed.
        available = System.Math.Max(available, 0);
        int used = 0;
        RowLayout lastFitting = null;
        RowLayout row = ((RowLayout)(this.method_2()));
        for (; (row != null); row = row.method_50()) {
            // The overflow test adds vmethod_35, but the running total advances by vmethod_37.
            // Example with both equal: available 500 and rows of 200, 200 and 300; the third
            // overflows with 100 left. Unless its lines fit, method_4 receives the second row.
            if (((used + row.vmethod_35()) > available)) {
                int remaining = (available - used);
                LineFitResult result = LineFitUtils.smethod_0(row, remaining, true);
                if ((result != LineFitResult.DoesNotFit) 
                            && (result != LineFitResult.NoLines)) {
                    lastFitting = row;
                }
                // method_4 is called only when some row overflows; if every row up to the last
                // fits, the range is left as it is.
                if ((lastFitting != null)) {
                    this.method_4(lastFitting);
                }
                break;
            }
            used = (used + row.vmethod_37());
            lastFitting = row;
            if ((row == this.method_3())) {
                break;
            }
        }
        return (lastFitting != null);
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal override bool IsRelayoutRequired() {
        return relayoutRequired;
    }
    
    protected override int ClampHeight(int height, int offset) {
        RowHeightRule heightRule = ((ColumnLayout2)(this.method_31())).method_57().method_42().method_29();
        int columnTop = this.method_31().vmethod_45();
        // Applies only under HeightRule.Exactly. Example: rule value 5000, column top 1000, offset
        // 500 and height 4000 give 4500 > 4000, so the height becomes max(1000, 3500) = 3500.
        if (((heightRule.method_13() == HeightRule.Exactly) 
                    && ((height + offset) 
                    > (heightRule.method_15() - columnTop)))) {
            height = System.Math.Max(this.method_31().vmethod_45(), ((heightRule.method_15() - columnTop) 
                                - offset));
        }
        return height;
    }
    
    private int GetAlignmentIndent() {
        TableContext table = ((TableContext)(this.method_5()));
        // Tables with method_0().method_88() or method_47 set get no indent; otherwise Center uses
        // half of method_13 (integer division, so 301 gives 150), Right uses none, and other
        // alignments use all of it.
        if (table.method_0().method_88()) {
            return 0;
        }
        if (table.method_47()) {
            return 0;
        }
        int indent = table.method_22().method_13();
        switch (this.method_39()) {
            case HorizontalAlignment.Center:
                indent = (indent / 2);
                break;
            case HorizontalAlignment.Right:
                indent = 0;
                break;
        }
        return indent;
    }
    
    protected override LayoutRectangle GetBorderBounds(LayoutRectangle bounds) {
        CellLayout cell = ((TableContext)(this.method_5())).method_24();
        BorderLayout leftBorder = cell.method_22();
        BorderLayout rightBorder = cell.method_23().method_27();
        // The left edge moves out by method_21 plus half the left border, and the top by
        // method_23. The width argument grows by that inset plus half the right border plus
        // method_25. Example: method_21 100 and a left border of 40 move left out by 120.
        int horizontalInset = (this.method_30().method_21() + (BorderMetrics.smethod_6(leftBorder, BorderType.Left) / 2));
        int verticalInset = this.method_30().method_23();
        return new LayoutRectangle((bounds.method_5() - horizontalInset), (bounds.method_9() - verticalInset), ((bounds.method_7() + horizontalInset) 
                        + ((BorderMetrics.smethod_6(rightBorder, BorderType.Right) / 2) 
                        + this.method_30().method_25())), ((bounds.method_11() + verticalInset) + this.method_30().method_27()));
    }
    
    protected override int ClampHorizontal(int left, int width) {
        // Only items with method_11 set are clamped, against the column's vmethod_31 less half its
        // right border.
        if ((this.method_11() == false)) {
            return left;
        }
        ColumnLayout2 column = ((ColumnLayout2)(this.method_31()));
        int halfBorder = (BorderMetrics.smethod_6(column.method_54(), BorderType.Right) / 2);
        int maxRight = (column.vmethod_31() - halfBorder);
        int requiredWidth = this.ComputeRequiredWidth(width);
        return LayoutItemBase.smethod_7(left, requiredWidth, maxRight);
    }
    
    private int ComputeRequiredWidth(int width) {
        BorderLayout leftBorder = ((RowLayout)(this.method_2())).method_42().method_24().method_24().method_22();
        int halfLeftBorder = (BorderMetrics.smethod_6(leftBorder, BorderType.Left) / 2);
        int leftInset = System.Math.Max(0, halfLeftBorder);
        int overhang = 0;
        // overhang starts at 0, so cells ending inside width add nothing. Example: width 5000,
        // half left border 20, and cell right edges at 4900 and 5080 give 5000 + 20 + 80 = 5100.
        for (CellLayout cell = ((RowLayout)(this.method_2())).method_42(); (cell != null); cell = cell.method_25()) {
            BorderLayout rightBorder = cell.method_23().method_27();
            int halfRightBorder = (BorderMetrics.smethod_6(rightBorder, BorderType.Right) / 2);
            int cellRight = ((rightBorder.method_37() + rightBorder.method_38()) + halfRightBorder);
            overhang = System.Math.Max(overhang, (cellRight - width));
        }
        return ((width + leftInset) + overhang);
    }
    
    private static LayoutNode GetFirstNode(TableContext table, LayoutNode node) {
        if ((node != null)) {
            return node;
        }
        return table.method_24().vmethod_12();
    }
    
    private static LayoutNode GetLastNode(TableContext table, LayoutNode node) {
        if ((node != null)) {
            return node;
        }
        return table.method_25().vmethod_14();
    }
}
