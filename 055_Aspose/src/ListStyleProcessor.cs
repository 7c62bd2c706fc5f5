/*
 * Builds document lists and list styles from a list-definition group. Starting a const_43 element
 * creates a DocumentList, and text under const_44 or const_45 fills it in. Ending const_43 adds
 * the list to the document's Lists. Children of kind const_194 and const_195 get their own
 * handlers. Ending const_42 copies a value from each source list, looked up by id, onto its paired
 * target list.
 */
using Aspose.Words;
using System;

internal sealed class ListStyleProcessor : DocumentHandlerBase
{
    private readonly ShapeCollectionIndex listStyles;
    private readonly ShapeCollectionIndex pendingListLinks;
    /// <summary>
    /// BeginToken sets this for const_43, and text handling and the const_195 child handler read
    /// it, so a const_43 element must begin first.
    /// </summary>
    private DocumentList currentList;

    internal ListStyleProcessor(ParserContext context, ShapeCollectionIndex listStyles) : base(context)
    {
        this.listStyles = listStyles;
        this.pendingListLinks = new ShapeCollectionIndex();
    }

    internal override void BeginToken(RtfToken token)
    {
        TokenKind kind = base.method_0().method_1();
        if (kind == TokenKind.const_192)
        {
            // Set to true here and back to false in EndElement, so it brackets the const_192
            // element.
            this.class515_0.method_16(true);
        }
        else if (kind == TokenKind.const_43)
        {
            this.currentList = new DocumentList(base.method_1());
        }
    }

    internal override void EndElement()
    {
        if (base.method_0().method_1() == TokenKind.const_43)
        {
            base.method_1().Lists.method_6(this.currentList);
        }
        else if (base.method_0().method_1() == TokenKind.const_192)
        {
            this.class515_0.method_16(false);
        }
        // This is a separate if, not an else branch, so link resolution runs on its own check of
        // the kind.
        if (base.method_0().method_1() == TokenKind.const_42)
        {
            ShapeCollectionIndex.ShapeCollectionEnumerator enumerator = this.pendingListLinks.method_5();
            while (enumerator.method_0())
            {
                int nListSrcId = enumerator.method_4();
                DocumentList sourceList = base.method_1().Lists.method_9(nListSrcId);
                DocumentList targetList = (DocumentList) enumerator.method_5();
                targetList.method_18(sourceList.method_17());
            }
        }
    }

    internal override void ProcessText(RtfToken token)
    {
        TokenKind kind = base.method_0().method_1();
        switch (kind)
        {
            case TokenKind.const_44:
                this.currentList.method_11(token.method_15().Trim());
                return;

            case TokenKind.const_45:
            {
                string str = token.method_15().Trim();
                // Text that fails this check adds no style.
                if (CharacterClassifier.smethod_3(str))
                {
                    this.AddListStyle(str);
                }
                return;
            }
        }
    }

    private void AddListStyle(string name)
    {
        // A new List-type style is named from the text, added to the document styles and tied to
        // the current list. It is also indexed in listStyles under the list's method_7 value.
        Style list = Style.smethod_0(StyleType.List);
        string styleName = StyleNameFormatter.smethod_24(name);
        StyleApplier.smethod_0(styleName, base.method_1().Styles, false, false, true, list);
        list.method_8(0xc);
        base.method_1().Styles.method_24(list, null);
        this.currentList.method_18(list.method_6());
        this.listStyles.method_0(this.currentList.method_7(), list);
    }

    internal override DocumentHandlerBase GetChildHandler(ElementToken element)
    {
        switch (element.method_1())
        {
            case TokenKind.const_43:
            case TokenKind.const_44:
            case TokenKind.const_45:
            case TokenKind.const_101:
            case TokenKind.const_192:
                return this;

            // const_193 and any kind not listed get no child handler.
            case TokenKind.const_193:
                return null;

            case TokenKind.const_194:
                return new ListLevelHandler(this.class515_0);

            case TokenKind.const_195:
                return new NestedListHandler(this.class515_0, this.currentList.method_14());
        }
        return null;
    }
}
