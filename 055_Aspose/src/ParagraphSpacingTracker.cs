/*
 * Scans a chain of content nodes, keeping running maxima of their spacing and heights, and offers
 * sums over a second set of span and spacing fields. TrackNodes walks the chain once, accumulating
 * some nodes at once and holding back one candidate or fallback node that is accumulated only if
 * no node was tracked. Accumulate consults ShouldAccumulate and ShouldReset before updating the
 * max fields. The summed span and spacing fields are never written inside this class.
 */
using System;
using Aspose.Words;
using Aspose.Words.Fields;

internal sealed class ParagraphSpacingTracker {
    internal int maxSpacingBefore;
    
    internal int maxHeightBefore;
    
    internal int maxSpacingAfter;
    
    internal int firstSpan;
    
    internal int middleSpan;
    
    internal int lastSpan;
    
    internal int beforeSpacing;
    
    internal int afterSpacing;
    
    internal int extraSpacing;
    
    internal int bottomSpan;
    
    internal int maxTrailingSpacing;
    
    internal int maxTrailingHeight;
    
    /// <summary>
    /// Once set by any accumulated node whose method_94 is true, it stays set; ResetMaxima does not
    /// clear it.
    /// </summary>
    private bool hasFlaggedNode;
    
    internal void TrackNodes(ContentNode firstNode) {
        if ((firstNode == null)) {
            return;
        }
        // afterCandidate is reassigned at each accepted node of kind 25604, so it can turn false
        // again when candidate is null at that point.
        bool afterCandidate = false;
        ContentNode candidate = null;
        ContentNode fallback = null;
        ContentNode tracked = null;
        ContentNode keywordNode = null;
        ContentNode lastShape = null;
        bool inFormField = false;
        ContentNode node = firstNode;
        for (; (node != null); node = node.method_62()) {
            int kind = node.vmethod_45();
            switch (kind) {
                case 0:
                    // Only kind 0 nodes change the form-field state; all other kinds read it.
                    inFormField = UpdateFormFieldState(node, inFormField);
                    break;
                case 9216:
                case 9217:
                case 9238:
                case 9244:
                case 9245:
                case 9747:
                case 11284:
                case 11285:
                    // Inside a form field, kinds 9238 and 9747 are held as the candidate, and only
                    // while nothing is tracked and afterCandidate is false; they are not
                    // accumulated here.
                    if ((inFormField 
                                && ((node.vmethod_45() == 9238) 
                                || (node.vmethod_45() == 9747)))) {
                        if (((tracked != null) 
                                    || afterCandidate)) {
                            break;
                        }
                        candidate = node;
                        break;
                    }
                    // Nodes with field-code shading are still accumulated but are not recorded as
                    // tracked.
                    if ((node.vmethod_49() != ShadingKind.FieldCode)) {
                        tracked = node;
                    }
                    this.Accumulate(node, true);
                    break;
                case 10754:
                case 10768:
                case 10769:
                case 10770:
                case 10782:
                case 12803:
                    // Kind 10769 inside a form field is tracked and accumulated at once; the rest
                    // of this group can only become the candidate.
                    if ((inFormField 
                                && (node.vmethod_45() == 10769))) {
                        tracked = node;
                        this.Accumulate(node, true);
                    }
                    else if (((tracked == null) 
                                && (afterCandidate == false))) {
                        candidate = node;
                    }
                    break;
                case 21513:
                case 21514:
                case 21515:
                case 21537:
                case 21577:
                case 21586:
                case 21595:
                case 21639:
                case 21779:
                case 21788:
                case 21857:
                case 21858:
                case 21859:
                case 21860:
                case 21861:
                    // Every node of these kinds must be a ContentNode2, or the cast throws.
                    // Choosing a fallback discards any earlier candidate.
                    if (((tracked == null) 
                                && ((afterCandidate == false) 
                                && (((ContentNode2)(node)).method_111() == false)))) {
                        candidate = null;
                        fallback = node;
                    }
                    break;
                case 25604:
                    // Nodes rejected by this test are ignored entirely, including for
                    // afterCandidate.
                    if (node.method_68().method_19().method_46()) {
                        break;
                    }
                    afterCandidate = (candidate != null);
                    if ((node.vmethod_49() == ShadingKind.FieldCode)) {
                        // Only the last field-code node of this kind is kept, and it is
                        // accumulated after the loop.
                        keywordNode = node;
                        break;
                    }
                    lastShape = node;
                    this.Accumulate(node, true);
                    break;
            }
        }
        // When a non-field-code node of kind 25604 was accumulated, the held-back candidate or
        // fallback updates only maxSpacingAfter and the flag, not the other maxima.
        bool noShape = (lastShape == null);
        if ((tracked == null)) {
            if ((candidate != null)) {
                this.Accumulate(candidate, noShape);
            }
            else {
                if ((fallback != null)) {
                    this.Accumulate(fallback, noShape);
                }
            }
        }
        // Added last, so its maxima are compared after all other nodes.
        if ((keywordNode != null)) {
            this.Accumulate(keywordNode, true);
        }
    }
    
    private static bool UpdateFormFieldState(ContentNode node, bool inFormField) {
        bool result = inFormField;
        if ((node is FormFieldNode)) {
            FormFieldNode formField = ((FormFieldNode)(node));
            if ((formField.method_119() == FieldType.FieldFormTextInput)) {
                // A text-input form field switches the state on when method_115 returns the node
                // itself and off when method_117 does; any other node leaves it unchanged.
                if ((formField.method_115() == formField)) {
                    result = true;
                }
                else {
                    if ((formField.method_117() == formField)) {
                        result = false;
                    }
                }
            }
        }
        return result;
    }
    
    internal int GetTotal() {
        return (((((((this.firstSpan + this.middleSpan) 
                    + this.lastSpan) 
                    + this.beforeSpacing) 
                    + this.afterSpacing) 
                    + this.extraSpacing) 
                    + this.bottomSpan));
    }
    
    internal int GetLeadingSum() {
        return ((this.firstSpan + this.middleSpan) 
                    + this.lastSpan);
    }
    
    internal int GetTrailingSum() {
        return ((this.afterSpacing + this.extraSpacing) 
                    + this.bottomSpan);
    }
    
    internal int GetMiddleSum() {
        // Leaves out firstSpan and bottomSpan; with every field at 10, this gives 50 while
        // GetTotal gives 70.
        return (((((this.lastSpan + this.middleSpan) 
                    + this.beforeSpacing) 
                    + this.afterSpacing) 
                    + this.extraSpacing));
    }
    
    internal int GetCombinedSum() {
        return ((this.GetLeadingSum() + this.beforeSpacing) 
                    + this.afterSpacing);
    }
    
    internal ParagraphSpacingTracker Clone() {
        // Every field is a value type, so the shallow copy is fully independent of the original.
        return ((ParagraphSpacingTracker)(this.MemberwiseClone()));
    }
    
    private void Accumulate(ContentNode node, bool includeMaxima) {
        if (includeMaxima) {
            // A rejected node is skipped completely, including maxSpacingAfter and the flag update
            // below.
            if ((this.ShouldAccumulate(node) == false)) {
                return;
            }
            if (this.ShouldReset(node)) {
                this.ResetMaxima();
            }
            this.maxTrailingSpacing = System.Math.Max(node.method_31(), this.maxTrailingSpacing);
            this.maxTrailingHeight = System.Math.Max(node.vmethod_74(), this.maxTrailingHeight);
            // An accepted node of kind 25604 for which vmethod_89 is true contributes a rounded
            // font size from method_66().method_93() instead of method_31.
            if (node.vmethod_89() 
                        && (node.vmethod_45() == 25604)) {
                this.maxSpacingBefore = System.Math.Max(TextMetricsHelper.AdjustFontSizeRounded(node.method_66().method_93().method_8()), this.maxSpacingBefore);
            }
            else {
                this.maxSpacingBefore = System.Math.Max(node.method_31(), this.maxSpacingBefore);
            }
            if ((node.vmethod_89() == false)) {
                this.maxHeightBefore = System.Math.Max(node.vmethod_74(), this.maxHeightBefore);
            }
        }
        // Runs even when includeMaxima is false, so a held-back node can still raise
        // maxSpacingAfter and set the flag.
        if ((node.vmethod_89() == false)) {
            this.maxSpacingAfter = System.Math.Max((node.vmethod_67() 
                            + node.vmethod_68()), this.maxSpacingAfter);
        }
        this.hasFlaggedNode = (this.hasFlaggedNode | node.method_94());
    }
    
    private bool ShouldAccumulate(ContentNode node) {
        // Example: with a current height of 300 and no flagged node yet, a flagged node of 250 is
        // skipped and one of 300 is kept; once the flag is set, an unflagged node of 300 is
        // skipped.
        int nodeHeight = (node.method_31() + node.vmethod_74());
        int currentHeight = (this.maxSpacingBefore + this.maxHeightBefore);
        if ((this.hasFlaggedNode 
                    && ((node.method_94() == false) 
                    && (nodeHeight <= currentHeight)))) {
            return false;
        }
        if (((this.hasFlaggedNode == false) 
                    && (node.method_94() 
                    && (nodeHeight < currentHeight)))) {
            return false;
        }
        return true;
    }
    
    private bool ShouldReset(ContentNode node) {
        // The first flagged node clears earlier maxima, but only when both trailing maxima are
        // nonzero, so its values replace them.
        return ((this.hasFlaggedNode == false) 
                    && (node.method_94() 
                    && ((this.maxTrailingSpacing != 0) && (this.maxTrailingHeight != 0))));
    }
    
    private void ResetMaxima() {
        this.maxTrailingSpacing = 0;
        this.maxTrailingHeight = 0;
        this.maxSpacingBefore = 0;
        this.maxHeightBefore = 0;
        this.maxSpacingAfter = 0;
    }
}
