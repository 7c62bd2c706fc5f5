/*
 * Turns RTF paragraph keywords into settings on a paragraph builder. The builder comes from the
 * target passed to the constructor, or from the parser context when none was given.
 * TryApplyParagraphProperty tries a fixed chain of keyword lookups and stores the first match
 * under a numeric key. Tab stop properties collect on a pending stop until AddTabStop adds it. A
 * style name is gathered as bytes between BeginDestination and EndDestination, which must be
 * called in that order.
 */
using System.Text;

using Aspose.Words;
using Aspose.Words.Fields;
using Aspose.Words.Tables;
using Aspose.Words.Tracking;
using Aspose.Words.Drawing;
using Aspose.Words.Lists;

internal sealed class ParagraphPropertyHandler : BaseControlHandler
{
  /// <summary>
  /// Null when the one-argument constructor is used; GetDocumentTarget then falls back to the
  /// context.
  /// </summary>
  readonly IDocumentTarget documentTarget;
  /// <summary>
  /// Created lazily by ApplyStyleName or ApplyStyle, and dropped by ClearParagraphState.
  /// </summary>
  StyleInfo styleInfo = null;
  /// <summary>
  /// Set by BeginDestination and read by EndDestination to pick the closing action.
  /// </summary>
  int destinationKind = 0;
  ByteSource styleNameBytes = null;
  int firstCount = 0;
  int secondCount = 0;
  int thirdCount = 0;
  int fourthCount = 0;
  /// <summary>
  /// Keywords such as the leader change this pending stop until AddTabStop adds it.
  /// </summary>
  Aspose.Words.TabStop currentTabStop = new Aspose.Words.TabStop();
  internal ParagraphPropertyHandler(ParserContext context)
  : base(context)
  {
  }

  internal ParagraphPropertyHandler(ParserContext context, IDocumentTarget target)
  : base(context)
  {
    this.documentTarget = target;
  }

  void ApplyCode(int code)
  {
    // Codes above 31681 are ignored rather than passed on.
    if (code > 31681)
    {
      return;
    }

    this.method_2().method_28().method_8(code);
  }

  void BeginDestination(RtfToken token)
  {
    // Kind 0 starts a fresh style-name buffer, kinds 1 to 3 reset their counters, and other kinds
    // change nothing.
    this.destinationKind = token.method_28();
    switch (this.destinationKind)
    {
      case 0:
        this.styleNameBytes = new ByteSource();
        return;
      case 1:
        this.firstCount = 0;
        return;
      case 2:
        this.thirdCount = 0;
        this.secondCount = 0;
        return;
      case 3:
        this.fourthCount = 0;
        return;
    }
  }

  void EndDestination()
  {
    // Only kind 0 has a closing action; other kinds end without effect.
    switch (this.destinationKind)
    {
      case 0:
        this.ApplyStyleName();
        return;
    }
  }

  void ApplyStyleName()
  {
    // The first two buffered bytes are skipped. For example, 10 buffered bytes give length 8,
    // which decodes as UTF-16 to 4 characters. A buffer of 2 bytes or fewer sets no name.
    int length = this.styleNameBytes.method_36() - 2;
    if (length <= 0)
    {
      return;
    }

    byte[] bytes = new byte[length];
    this.styleNameBytes.method_12(2, bytes, 0, length);
    if (this.styleInfo == null)
    {
      this.styleInfo = new StyleInfo();
    }

    this.styleInfo.method_14(System.Text.Encoding.Unicode.GetString(bytes));
  }

  void ApplyStyle()
  {
    if (this.styleInfo == null)
    {
      this.styleInfo = new StyleInfo();
    }

    this.styleInfo.method_9(true);
    this.GetParagraphBuilder().method_98(this.styleInfo);
  }

  /// <summary>
  /// Resets the builder, the pending tab stop, the method_28 state and the style, so the next
  /// paragraph starts clean.
  /// </summary>
  internal void ClearParagraphState()
  {
    this.GetParagraphBuilder().vmethod_13();
    LayoutHelper.smethod_15(this.GetParagraphBuilder());
    this.currentTabStop = new Aspose.Words.TabStop();
    this.method_2().method_28().method_7();
    this.styleInfo = null;
  }

  void AddTabStop(RtfToken token)
  {
    if (this.GetParagraphBuilder().method_102() == null)
    {
      this.GetParagraphBuilder().method_103(new Aspose.Words.TabStopCollection());
    }

    // The token's numeric parameter is set on the pending stop before it is added.
    this.currentTabStop.method_3(token.method_28());
    this.GetParagraphBuilder().method_102().Add(this.currentTabStop);
    // A new instance keeps later tab keywords from changing the stop that was just added.
    this.currentTabStop = new Aspose.Words.TabStop();
  }

  protected override bool TryApplyParagraphProperty(RtfToken token)
  {
    // Each lookup returns int.MinValue on no match, so the first matcher that recognizes the
    // keyword wins.
    int value = KeywordMatcher.smethod_2(token.method_9());
    if (value != int.MinValue)
    {
      this.GetParagraphBuilder().method_22(1610, (Aspose.Words.ParagraphAlignment)value);
      return true;
    }

    value = KeywordMatcher.smethod_6(token.method_9());
    if (value != int.MinValue)
    {
      this.GetParagraphBuilder().method_22(1510, (ParagraphFlag)value);
      return true;
    }

    value = KeywordMatcher.smethod_4(token.method_9());
    if (value != int.MinValue)
    {
      // The leader goes on the pending tab stop, not on the builder.
      this.currentTabStop.Leader = (Aspose.Words.TabLeader)value;
      return true;
    }

    value = KeywordMatcher.smethod_12(token.method_9());
    if (value != int.MinValue)
    {
      this.GetParagraphBuilder().method_22(1290, (Aspose.Words.Drawing.HorizontalAlignment)value);
      return true;
    }

    value = KeywordMatcher.smethod_14(token.method_9());
    if (value != int.MinValue)
    {
      this.GetParagraphBuilder().method_22(1300, (Aspose.Words.Drawing.VerticalAlignment)value);
      return true;
    }

    value = KeywordMatcher.smethod_8(token.method_9());
    if (value != int.MinValue)
    {
      this.GetParagraphBuilder().method_22(1320, (Aspose.Words.Drawing.RelativeHorizontalPosition)value);
      return true;
    }

    value = KeywordMatcher.smethod_10(token.method_9());
    if (value != int.MinValue)
    {
      this.GetParagraphBuilder().method_22(1330, (Aspose.Words.Drawing.RelativeVerticalPosition)value);
      return true;
    }

    value = KeywordMatcher.smethod_0(token.method_9());
    if (value != int.MinValue)
    {
      ShadingHelper.smethod_4(this.GetShading(), (Aspose.Words.TextureIndex)value);
      return true;
    }

    value = KeywordMatcher.smethod_16(token.method_9());
    if (value != int.MinValue)
    {
      this.GetParagraphBuilder().method_22(1480, (Aspose.Words.TextOrientation)value);
      return true;
    }

    // No lookup matched, so the keyword is left for other handlers.
    return false;
  }

  ParagraphBuilder GetParagraphBuilder()
  {
    return this.GetDocumentTarget().imethod_1();
  }

  IDocumentTarget GetDocumentTarget()
  {
    if (this.documentTarget == null)
    {
      return this.method_2().method_21().method_2();
    }

    return this.documentTarget;
  }

  Aspose.Words.Shading GetShading()
  {
    // The shading is read from the builder under key 1460.
    return ShadingHelper.smethod_0(this.GetParagraphBuilder(), 1460);
  }
}
