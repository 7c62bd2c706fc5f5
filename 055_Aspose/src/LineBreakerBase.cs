/*
 * Greedy line breaker over a shared list of layout items. For each line, BreakLines first takes
 * leading spaces and one further item regardless of width, then adds items while they fit, then
 * absorbs trailing spaces, and finally records the range from lineStartIndex to itemIndex as a
 * line. Subclasses override these steps and the overflow test, and all steps share itemIndex and
 * currentWidth.
 */
using System;
using System.Collections;

internal class LineBreakerBase : IRenderer
{
	protected double currentWidth;
	protected int itemIndex;
	protected double maxWidth;
	protected ArrayList lines;
	protected ArrayList items;
	protected int lineStartIndex;
	public LineBreakerBase()
	{
	}
	public ArrayList BreakLines(ArrayList sourceItems, IBreakParams breakParams)
	{
		Reset(sourceItems);
		while (itemIndex < items.Count)
		{
			// Read for every line, so the limit can change between lines.
			maxWidth = breakParams.GetMaxWidth();
			// A forced break found by either step ends the line at once and skips the
			// trailing-space step.
			if (!ConsumeBreakOpportunity() && !ConsumeUntilOverflow())
			{
				AccumulateNonBreaking();
			}
			AddLine();
		}
		return lines;
	}
	protected virtual void Reset(ArrayList sourceItems)
	{
		lines = new ArrayList();
		items = sourceItems;
		lineStartIndex = 0;
		itemIndex = 0;
		currentWidth = 0.0;
	}
	private void AddLine()
	{
		ItemCollection range = new ItemCollection(items);
		range.SetStartIndex(lineStartIndex);
		range.SetEndIndex(itemIndex);
		LineLayout line = new LineLayout(range);
		lines.Add(line);
		lineStartIndex = itemIndex;
		currentWidth = 0.0;
	}
	/// <summary>
	/// In this base version, spaces and then one more item are consumed even if they overflow, so
	/// each line holds at least one item and itemIndex advances.
	/// </summary>
	[AbstractMarker(true)]
	protected virtual bool ConsumeBreakOpportunity()
	{
		while (itemIndex < items.Count)
		{
			ILayoutItem item = (ILayoutItem)items[itemIndex];
			currentWidth += item.GetWidth();
			if (item.GetKind() == ItemKind2.ForcedBreak)
			{
				itemIndex++;
				return true;
			}
			if (item.GetKind() != ItemKind2.Space)
			{
				itemIndex++;
				return false;
			}
			itemIndex++;
		}
		return false;
	}
	protected virtual bool ConsumeUntilOverflow()
	{
		while (itemIndex < items.Count)
		{
			ILayoutItem item = (ILayoutItem)items[itemIndex];
			if (item.GetKind() == ItemKind2.ForcedBreak)
			{
				itemIndex++;
				return true;
			}
			// Stops without consuming the item, leaving it to start the next line.
			if (WouldOverflow(item.GetWidth()))
			{
				break;
			}
			currentWidth += item.GetWidth();
			itemIndex++;
		}
		return false;
	}
	protected virtual void AccumulateNonBreaking()
	{
		while (itemIndex < items.Count)
		{
			ILayoutItem item = (ILayoutItem)items[itemIndex];
			if (item.GetKind() != ItemKind2.Space)
			{
				return;
			}
			currentWidth += item.GetWidth();
			itemIndex++;
		}
	}
	protected virtual bool WouldOverflow(double width)
	{
		return currentWidth + width > maxWidth;
	}
}
