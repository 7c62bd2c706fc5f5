/*
 * Wraps a structured document tag as a level-zero content node that accepts children and links to
 * a parent control. The tag's SDT type is mapped to a coarser control kind, which the type and
 * checked-state queries use. The lock type, set after construction, steers how AdvanceCounter
 * balances this node's counter against its parent's.
 */
using System.Runtime.CompilerServices;
using Aspose.Words.Markup;

internal sealed class ContentControlNode: ContentNodeBase
{
    private int counter;

    private ContentControlNode parent;

    private LinkKind lockType;

    private readonly StructuredDocumentTag structuredDocumentTag;

    internal ContentControlNode(StructuredDocumentTag structuredDocumentTag)
        : base(0)
    {
        this.structuredDocumentTag = structuredDocumentTag;
    }

    [SpecialName]
    internal override int GetLevel()
    {
        return 0;
    }

    [SpecialName]
    internal override bool AllowsChildren()
    {
        return true;
    }

    internal override ContentNode Clone()
    {
        ContentControlNode clone = new ContentControlNode(this.structuredDocumentTag);
        clone.lockType = this.lockType;
        base.vmethod_80(clone);
        return clone;
    }

    [SpecialName]
    internal override ContentNode GetParent()
    {
        return this.parent;
    }

    [SpecialName]
    internal override void SetParent(ContentNode node)
    {
        // The parent must be a ContentControlNode or null; any other node type throws
        // InvalidCastException.
        this.parent = (ContentControlNode)node;
    }

    internal void SetLockType(LinkKind value)
    {
        this.lockType = value;
    }

    [SpecialName]
    internal override LinkKind GetLockType()
    {
        return this.lockType;
    }

    [SpecialName]
    internal override ContentControlKind GetControlType()
    {
        return ContentControlNode.MapSdtType(this.GetStructuredDocumentTag().SdtType);
    }

    [SpecialName]
    internal override bool HasCheckedState()
    {
        // The && stops before the cast for non-checkbox kinds, so options are read only from
        // checkbox tags.
        return this.GetControlType() == ContentControlKind.CheckBox && ((CheckBoxOptions)this.structuredDocumentTag.method_73()).method_0();
    }

    internal bool HasKnownType()
    {
        return this.GetControlType() != ContentControlKind.Unknown;
    }

    internal StructuredDocumentTag GetStructuredDocumentTag()
    {
        return this.structuredDocumentTag;
    }

    internal static ContentControlKind MapSdtType(SdtType sdtType)
    {
        switch (sdtType)
        {
            case SdtType.RichText:
            case SdtType.PlainText:
                return ContentControlKind.TextInput;
            case SdtType.Checkbox:
                return ContentControlKind.CheckBox;
            case SdtType.DropDownList:
            case SdtType.ComboBox:
                return ContentControlKind.DropDown;
        }
        return ContentControlKind.Unknown;
    }

    internal bool AdvanceCounter()
    {
        // True for Following when the counter is at least the parent's, or for Preceding when it
        // is strictly greater. For example, Following with 2 and 2 bumps the parent to 3, and the
        // next call bumps this node to 3. The parent is read only for those two lock types.
        bool flag = this.GetLockType() != LinkKind.Following || this.counter < this.parent.counter
            ? this.GetLockType() == LinkKind.Preceding && this.counter > this.parent.counter
            : true;
        if (flag)
            this.parent.counter++;
        else
            this.counter++;
        return flag;
    }
}
