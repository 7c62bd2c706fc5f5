/*
 * Shifts a layout item's rectangle until it no longer collides with the other items from
 * method_35, then returns the original bounds offset by the total move. ResolveOverlaps runs
 * repeated scans, moving away from the first colliding item and restarting, until a scan moves
 * nothing. ShareHeaderFooter and its helpers decide which pairs may overlap and are skipped.
 * MoveAside tries a sideways move within leftBound and rightBound first and otherwise sets the top
 * to the other item's method_10 value.
 */
using System;
using System.Drawing;
using System.Collections;
using Aspose.Words;
using Aspose.Words.Drawing;

internal sealed class ShapeOverlapResolver {
    internal static LayoutRectangle ResolveOverlaps(LayoutItemBase item, LayoutRectangle bounds) {
        Point origin = item.method_41();
        // The two limits come from method_41's X and Y, unless the item is column-relative with
        // method_12 set and method_11 clear; then they are the column's inner edges.
        int leftBound = origin.X;
        int rightBound = origin.Y;
        if ((item.method_12() 
                    && ((item.method_30().method_36() == RelativeHorizontalPosition.Column) 
                    && (item.method_11() == false)))) {
            ColumnLayout column = ((ColumnLayout)(item.method_2().vmethod_21(NodeKind.Column)));
            leftBound = (column.vmethod_27() + column.vmethod_44());
            rightBound = (column.method_13() - column.vmethod_46());
        }
        LayoutRectangle current = new LayoutRectangle(bounds.method_1());
        for (; true; ) {
            bool moved = false;
            // Each pass restarts the enumeration after one move, because a move can create a new
            // collision with an item already checked.
            System.Collections.IEnumerator enumerator = item.method_35().GetEnumerator();
            try {
                for (; enumerator.MoveNext(); ) {
                    Object obj = enumerator.Current;
                    LayoutItemBase other = ((LayoutItemBase)(obj));
                    if (((object.ReferenceEquals(item, other) == false) 
                                && (other.method_20() == true))) {
                        LayoutRectangle otherBounds = other.vmethod_10();
                        if ((current.method_12(otherBounds.method_1()) 
                                    && (ShapeOverlapResolver.ShareHeaderFooter(item, other) == false))) {
                            current = ShapeOverlapResolver.MoveAside(item, bounds, current, otherBounds, leftBound, rightBound);
                            moved = true;
                            break;
                        }
                    }
                }
            }
            finally {
                System.IDisposable disposable = (enumerator as System.IDisposable);
                if ((disposable != null)) {
                    disposable.Dispose();
                }
            }
            if ((moved == false)) {
                break;
            }
        }
        if (((current.method_5() != bounds.method_5()) 
                    || (current.method_9() != bounds.method_9()))) {
            // Only the position is carried over from current; the result keeps the size of the
            // original bounds.
            return bounds.method_13((current.method_5() - bounds.method_5()), (current.method_9() - bounds.method_9()));
        }
        return bounds;
    }
    
    private static LayoutRectangle MoveAside(LayoutItemBase item, LayoutRectangle bounds, LayoutRectangle current, LayoutRectangle otherBounds, int leftBound, int rightBound) {
        Rectangle result = Rectangle.Empty;
        bool moved;
        // This branch is for items whose ShapeKind is 21595, the value FloatingShapeLayout
        // returns, when they are right-aligned; they try to move left of the other item instead of
        // right.
        if (((item.ShapeKind() == 21595) 
                    && (item.method_30().method_34() == HorizontalAlignment.Right))) {
            moved = (((leftBound + bounds.method_7()) 
                        - item.vmethod_11()) 
                        < otherBounds.method_5());
            if (moved) {
                result = new Rectangle((otherBounds.method_5() - current.method_7()), current.method_9(), bounds.method_7(), bounds.method_11());
            }
        }
        else {
            // Example: other right edge 3000, width 2000, vmethod_12 0 and rightBound 6000 give
            // 5000 < 6000, so the item moves to x = 3000.
            moved = (((otherBounds.method_6() 
                        + current.method_7()) 
                        - item.vmethod_12()) 
                        < rightBound);
            if (moved) {
                result = new Rectangle(otherBounds.method_6(), current.method_9(), bounds.method_7(), bounds.method_11());
            }
        }
        if ((moved == false)) {
            // When no sideways move fits, the left from the original bounds is kept and the top
            // moves to otherBounds.method_10.
            result = new Rectangle(bounds.method_5(), otherBounds.method_10(), bounds.method_7(), bounds.method_11());
        }
        return new LayoutRectangle(result);
    }
    
    internal static bool ShareHeaderFooter(LayoutItemBase first, LayoutItemBase second) {
        // True means the pair may overlap and is skipped; a null item always gives true.
        if (((first != null) 
                    && (second != null))) {
            HeaderFooterLayout firstHeaderFooter = ((HeaderFooterLayout)(first.method_2().vmethod_21(NodeKind.HeaderFooter)));
            if ((firstHeaderFooter != null)) {
                return ShapeOverlapResolver.ShareHeaderFooterWith(first, firstHeaderFooter, second);
            }
            HeaderFooterLayout secondHeaderFooter = ((HeaderFooterLayout)(second.method_2().vmethod_21(NodeKind.HeaderFooter)));
            if ((secondHeaderFooter == null)) {
                // When neither item is in a header or footer, both need method_44 set.
                return (first.method_30().method_44() 
                            && second.method_30().method_44());
            }
            // Arguments are swapped so the item inside the header or footer comes first.
            return ShapeOverlapResolver.CanOverlap(second, first);
        }
        return true;
    }
    
    private static bool ShareHeaderFooterWith(LayoutItemBase first, HeaderFooterLayout headerFooter, LayoutItemBase second) {
        HeaderFooterLayout secondHeaderFooter = ((HeaderFooterLayout)(second.method_2().vmethod_21(NodeKind.HeaderFooter)));
        if ((secondHeaderFooter == headerFooter)) {
            return (first.method_30().method_44() 
                        && second.method_30().method_44());
        }
        // Items in two different headers or footers never push each other.
        if ((secondHeaderFooter != null)) {
            return true;
        }
        return ShapeOverlapResolver.CanOverlap(first, second);
    }
    
    private static bool CanOverlap(LayoutItemBase first, LayoutItemBase second) {
        // Overlap is allowed when first's method_7 is false, when second has method_44 set, or
        // when second is paragraph-relative and its ShapeKind is not 25604.
        return ((first.method_7() == false) 
                    || second.method_30().method_44() 
                    || ShapeOverlapResolver.IsParagraphAnchored(second));
    }
    
    private static bool IsParagraphAnchored(LayoutItemBase item) {
        return ((item.ShapeKind() != 25604) 
                    && (item.method_30().method_40() == RelativeVerticalPosition.Paragraph));
    }
}
