/*
 * Applies an RTF border keyword to every border in the collection from method_2().method_22(). The
 * keyword \brdrnone calls method_38(true) on each border. Any other keyword is looked up with
 * BorderStyleMatcher.smethod_0 and, if it matches, becomes each border's line style. The result is
 * true only when a border was changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Aspose.Words;
using Aspose.Words.Fields;
using Aspose.Words.Tables;
using Aspose.Words.Tracking;
using Aspose.Words.Drawing;
using Aspose.Words.Lists;

internal sealed class BorderHandler : BaseControlHandler
{
  internal BorderHandler(ParserContext context)
  : base(context)
  {
  }

  protected override bool TryApplyBorder(RtfToken token)
  {
    // With no borders there is nothing to change, so the keyword is reported as not handled.
    if (this.method_2().method_22().Count == 0)
    {
      return false;
    }

    string keyword = token.method_9();
    IEnumerator enumerator = this.method_2().method_22().GetEnumerator();
    bool applied = false;
    try
    {
      while (enumerator.MoveNext())
      {
        Aspose.Words.Border current = (Aspose.Words.Border)enumerator.Current;
        // Every border in the collection is changed by the keyword.
        if (keyword == "\\brdrnone")
        {
          current.method_38(true);
          applied = true;
          continue;
        }

        int lineStyle = BorderStyleMatcher.smethod_0(keyword);
        if (lineStyle != int.MinValue)
        {
          // A matched value of 2 is stored as line style 1.
          if (lineStyle == 2)
          {
            lineStyle = 1;
          }

          current.method_3((Aspose.Words.LineStyle)lineStyle);
          applied = true;
        }
      }
    }

    finally
    {
      // The enumerator is disposed if it implements IDisposable, as a foreach loop would do.
      System.IDisposable disposable = enumerator as System.IDisposable;
      if (disposable != null)
      {
        disposable.Dispose();
      }
    }

    return applied;
  }
}
