/*
 * Line breaker that, unlike its base, lets an item wider than the line be split. A group is
 * divided into a part that fits and a remainder inserted right after it in the item list, and the
 * one text item at the boundary is cut code point by code point. It also stops absorbing trailing
 * spaces once the line is already over width, and it allows a 0.02 tolerance when testing for
 * overflow.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class LayoutRenderer : LineBreakerBase 
{
	public LayoutRenderer() 
	{
	}
	protected override void AccumulateNonBreaking()
	{
		if (currentWidth > maxWidth)
		{
			return;
		}
		base.AccumulateNonBreaking();
	}
	/// <summary>
	/// A forced break ends the line at once. Any other item is consumed after a possible split, so
	/// the item read afterwards may be the fitting half rather than the original.
	/// </summary>
	protected override bool ConsumeBreakOpportunity()
	{
		ILayoutItem item = (ILayoutItem)items[itemIndex];
		if (item.GetKind() == ItemKind2.ForcedBreak)
		{
			currentWidth += item.GetWidth();
			itemIndex++;
			return true;
		}
		if (item.GetWidth() > maxWidth)
		{
			SplitOversizedGroup(maxWidth);
		}
		// Read again because SplitOversizedGroup may have replaced the entry at itemIndex.
		ILayoutItem currentItem = (ILayoutItem)items[itemIndex];
		currentWidth += currentItem.GetWidth();
		itemIndex++;
		return false;
	}
	/// <summary>
	/// Text items before the overflowing one go whole into fittingGroup, the overflowing one is cut
	/// using the remaining width, and every later item goes to the remainder group. If nothing
	/// spills over, the item list is left untouched.
	/// </summary>
	private void SplitOversizedGroup(double availableWidth)
	{
		ItemGroup inlineGroupElement;
		ItemGroup fittingGroup;
		TextItem[] parts;
		ILayoutItem item = (ILayoutItem)items[itemIndex];
		if (item.GetKind() != ItemKind2.Group)
		{
			return;
		}
		ItemGroup group = (ItemGroup)item;
		if (group.GetContentWidth() <= maxWidth)
		{
			return;
		}
		inlineGroupElement = new ItemGroup();
		fittingGroup = new ItemGroup();
		double usedWidth = 0.0;
		bool overflowed = false;
		foreach (TextItem textElement in group.GetItems())
		{
			if (overflowed)
			{
				inlineGroupElement.Add(textElement);
				continue;
			}
			if (usedWidth + textElement.GetTextWidth() <= availableWidth)
			{
				fittingGroup.Add(textElement);
				usedWidth += textElement.GetTextWidth();
				continue;
			}
			// Example: with availableWidth 100 and usedWidth 70, this item is cut to fit into 30.
			parts = SplitText(textElement, availableWidth - usedWidth);
			fittingGroup.Add(parts[0]);
			if (parts[1] != null)
			{
				inlineGroupElement.Add(parts[1]);
			}
			overflowed = true;
		}
		if (inlineGroupElement.GetItems().Count == 0)
		{
			return;
		}
		items[itemIndex] = fittingGroup;
		items.Insert(itemIndex + 1, inlineGroupElement);
	}
	/// <summary>
	/// Returns a two-slot array: slot 0 holds the fitting text and slot 1 the rest, or null.
	/// Unbreakable items go whole into slot 0. The first code point is kept even when it alone is
	/// too wide, so for non-empty text slot 0 is never empty.
	/// </summary>
	private static TextItem[] SplitText(TextItem textItem, double availableWidth)
	{
		if (textItem.GetSplitKind() == SplitKind.Unbreakable)
		{
			TextItem[] array = new TextItem[2];
			array[0] = textItem;
			return array;
		}
		StringBuilder fitting = new StringBuilder();
		StringBuilder remainder = new StringBuilder();
		bool overflowed = false;
		IEnumerator enumerator = new CodePointEnumerator(textItem.ToString()).GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				int codePoint = (int)enumerator.Current;
				if (overflowed)
				{
					remainder.Append(CodePointConverter.FromCodePoint(codePoint));
					continue;
				}
				// Width is measured on a candidate item for the whole prefix plus this code point,
				// not summed per character.
				TextItem candidate = CreatePart(textItem, fitting.ToString() + CodePointConverter.FromCodePoint(codePoint));
				double width = candidate.GetTextWidth();
				if (width <= availableWidth)
				{
					fitting.Append(CodePointConverter.FromCodePoint(codePoint));
					continue;
				}
				if (fitting.Length == 0)
				{
					fitting.Append(CodePointConverter.FromCodePoint(codePoint));
				}
				else
				{
					remainder.Append(CodePointConverter.FromCodePoint(codePoint));
				}
				overflowed = true;
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		TextItem[] result = new TextItem[2];
		result[0] = CreatePart(textItem, fitting.ToString());
		result[1] = ((remainder.Length == 0) ? null : CreatePart(textItem, remainder.ToString()));
		return result;
	}
	private static TextItem CreatePart(TextItem textItem, string text)
	{
		return new SplitTextItem(textItem.GetSource(), textItem.GetProperties(), text, textItem.GetSplitKind());
	}
	protected override bool WouldOverflow(double width)
	{
		// Example: with maxWidth 100 and currentWidth 90, an item of width 10.015 still fits here,
		// though the base test would reject it.
		return currentWidth + width > maxWidth + 0.02;
	}
}
