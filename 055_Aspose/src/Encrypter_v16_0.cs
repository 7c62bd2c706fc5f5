/*
 * Holds several small internal helpers. A random byte generator sets itself up either through
 * Initialise or lazily from a constructor strength, and two stream adapters send writes to a byte
 * sink or to two streams at once. A content reader base parses a stream into a block node and
 * turns I/O and cast failures into ContentException. Tab layout code sizes tabs in two phases:
 * LayoutTab fixes left and list tabs at once and records right, center and decimal tabs in shared
 * fields, which ArrangeTab then reads to size the tab once the following content is known.
 * AbsoluteTab converts absolute position tab codes into a tab node.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Words;

/// <summary>
/// Lazy setup relies on defaultStrength, which stays zero with the parameterless constructor, so
/// that path must call Initialise before GenerateBytes or it throws.
/// </summary>
internal class RandomByteGenerator
{
	protected internal RandomSource Source;
	protected internal int ByteCount;

	private int defaultStrength;

	private bool uninitialised = true;

	public RandomByteGenerator()
	{
	}

	internal RandomByteGenerator(int strength)
	{
		if (strength < 1)
		{
			throw new ArgumentException("strength must be a positive value", "defaultStrength");
		}
		this.defaultStrength = strength;
	}

	public int GetStrength()
	{
		return this.defaultStrength;
	}

	public void Initialise(GeneratorParameters parameters)
	{
		if (parameters == null)
		{
			throw new ArgumentNullException("parameters");
		}
		// Clearing the flag stops GenerateBytes from replacing these parameters with its default
		// setup.
		this.uninitialised = false;
		this.InitialiseCore(parameters);
	}

	protected virtual void InitialiseCore(GeneratorParameters parameters)
	{
		this.Source = parameters.method_0();
		// Divides by 8 rounding up, so 12 gives (12+7)/8 = 2 and 16 gives 2.
		this.ByteCount = (parameters.method_1() + 7) / 8;
	}

	public byte[] GenerateBytes()
	{
		if (this.uninitialised)
		{
			if (this.defaultStrength < 1)
			{
				throw new InvalidOperationException("Generator has not been initialised");
			}
			this.uninitialised = false;
			// Runs at most once, because the flag is cleared first; it uses a new RandomSource
			// with the constructor strength.
			this.InitialiseCore(new GeneratorParameters(new RandomSource(), this.defaultStrength));
		}
		return this.GenerateBytesCore();
	}

	protected virtual byte[] GenerateBytesCore()
	{
		return this.Source.vmethod_0(this.ByteCount);
	}
}

/// <summary>
/// Only the two write members are overridden here; each passes its arguments unchanged to the sink.
/// </summary>
internal sealed class SinkStream : StreamBase
{
	private readonly IByteSink sink;

	internal SinkStream(IByteSink sink)
	{
		this.sink = sink;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		this.sink.imethod_4(buffer, offset, count);
	}

	public override void WriteByte(byte value)
	{
		this.sink.imethod_3(value);
	}
}

/// <summary>
/// Writes go to first and then second, with the same buffer, offset and count, so both streams
/// receive identical bytes.
/// </summary>
internal sealed class TeeStream : StreamBase
{
	private readonly Stream first;

	private readonly Stream second;

	public TeeStream(Stream first, Stream second)
	{
		this.first = first;
		this.second = second;
	}

	public override void Close()
	{
		this.first.Close();
		this.second.Close();
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		this.first.Write(buffer, offset, count);
		this.second.Write(buffer, offset, count);
	}

	public override void WriteByte(byte value)
	{
		this.first.WriteByte(value);
		this.second.WriteByte(value);
	}
}

internal class ContentReaderBase
{
	protected ContentHolder Content;

	protected Stream InputStream;

	protected ContentReaderBase(Stream data)
	{
		if (data == null)
		{
			throw new ArgumentNullException("data");
		}
		// Kept so CloseInput can close it later; the constructor itself leaves the stream open.
		this.InputStream = data;
		try
		{
			ContentParser parser = new ContentParser(data);
			// Parses one object; if it is not an IBlockNode the cast throws InvalidCastException,
			// which is rethrown below as ContentException.
			this.Content = new ContentHolder((IBlockNode)parser.vmethod_0());
		}
		catch (IOException ex)
		{
			throw new ContentException("IOException reading content.", ex);
		}
		catch (InvalidCastException ex2)
		{
			throw new ContentException("Unexpected object reading content.", ex2);
		}
	}

	public void CloseInput()
	{
		this.InputStream.Close();
	}
}

internal sealed partial class TabLayout
{
	/// <summary>
	/// Start offset of a deferred tab; ArrangeTab measures content width from here.
	/// </summary>
	private int tabStart;

	/// <summary>
	/// Set only for deferred alignments; ArrangeTab and FitWithinLine dereference it, so they must
	/// follow a LayoutTab call that deferred.
	/// </summary>
	private TabNode currentTab;

	private int tabWidth;

	private Aspose.Words.TabAlignment alignment;

	private bool leaderCleared;

	/// <summary>
	/// Set only by GetDecimalOffset, and Reset does not clear it.
	/// </summary>
	private bool shiftRequired;

	private readonly Tracker tracker = new Tracker();

	public TabLayout()
	{
	}

	/// <summary>
	/// Returns the width of a left or list tab, 0 when sizing waits for ArrangeTab, or int.MaxValue
	/// when the tab cannot be placed on this line.
	/// </summary>
	internal int LayoutTab(Paragraph2 paragraph, int position, TabNode tab, int offset)
	{
		int indent = ((!paragraph.vmethod_52()) ? paragraph.vmethod_27() : (paragraph.vmethod_12().vmethod_31() - paragraph.method_13()));
		// At line start the stop search receives 0 in place of the current position.
		bool atLineStart = position == paragraph.vmethod_12().vmethod_44() || TabLayout.UsesZeroIndent(paragraph);
		TabStopResult result;
		if (tab.IsAbsolute())
		{
			result = TabStopResult.smethod_2(paragraph, (AbsoluteTab)tab, offset + indent);
		}
		else
		{
			result = TabStopResult.smethod_0(paragraph, tab, offset + indent - position, atLineStart ? 0 : position);
		}
		// Negative stop distances are clamped to zero.
		this.tabWidth = Math.Max(0, result.int_0);
		this.alignment = result.tabAlignment_0;
		this.leaderCleared = result.bool_0;
		if (this.leaderCleared)
		{
			tab.vmethod_57(result.tabLeader_0);
		}
		if (result.method_0())
		{
			this.SetTabWidth(tab, 0);
			return int.MaxValue;
		}
		Aspose.Words.TabAlignment tabAlignment = this.alignment;
		if (tabAlignment != TabAlignment.Left && tabAlignment != TabAlignment.List)
		{
			this.currentTab = tab;
			this.tabStart = offset;
			// An absolute tab whose span passes the line end cannot be placed here.
			if (this.currentTab.IsAbsolute() && this.tabStart + this.tabWidth > paragraph.vmethod_31())
			{
				return int.MaxValue;
			}
			return 0;
		}
		int width = this.tabWidth + tab.method_78();
		this.SetTabWidth(tab, width);
		return width;
	}

	/// <summary>
	/// Runs after the content following a deferred tab is laid out, with position at its end, and
	/// returns where that content should start. Example for Right: tabWidth 3000 and content 1000
	/// give width 2000. For Center with method_78 of 200: 3000 - 1000/2 + 200/2 = 2600, using
	/// integer division.
	/// </summary>
	internal int ArrangeTab(ContentNode node, int position, Paragraph2 paragraph)
	{
		// Trailing whitespace before the node is not counted as content.
		position = this.AdjustForPrecedingNodes(node, position);
		int contentWidth = position - this.tabStart;
		if (contentWidth < 0)
		{
			contentWidth = 0;
		}
		int minimum;
		Aspose.Words.TabAlignment tabAlignment = this.alignment;
		int width;
		switch (tabAlignment)
		{
		default:
			throw new InvalidOperationException("Unexpected tab stop alignment value.");
		case TabAlignment.Right:
			width = this.tabWidth - contentWidth;
			width = this.FitWithinLine(paragraph, width, contentWidth);
			break;
		case TabAlignment.Center:
			if (this.currentTab.IsAbsolute() && this.tabStart + this.tabWidth > paragraph.vmethod_31())
			{
				width = this.tabWidth;
			}
			else
			{
				width = this.tabWidth - contentWidth / 2 + this.GetCurrentTab().method_78() / 2;
				width = this.FitWithinLine(paragraph, width, contentWidth);
			}
			break;
		case TabAlignment.Decimal:
		{
			int decimalOffset = this.GetDecimalOffset(this.GetCurrentTab(), node, position, paragraph.vmethod_31());
			width = Math.Max(0, this.tabWidth - decimalOffset);
			break;
		}
		}
		// Every alignment is floored at method_77 plus method_78 of the tab.
		minimum = this.GetCurrentTab().method_77() + this.GetCurrentTab().method_78();
		if (width < minimum)
		{
			width = minimum;
		}
		this.SetTabWidth(this.GetCurrentTab(), width);
		return this.tabStart + width;
	}

	/// <summary>
	/// Shrinks width so the content stays within the line. Example: tabStart 1000, tabWidth 3000,
	/// content 2000, width 2000, lineEnd 4500: contentEnd 5000 overflows and tabEnd 4000 is below
	/// lineEnd, so width becomes 4500 - 2000 - 1000 = 1500.
	/// </summary>
	private int FitWithinLine(Paragraph2 paragraph, int width, int contentWidth)
	{
		int tabEnd = this.tabStart + this.tabWidth;
		int lineEnd = paragraph.vmethod_31();
		int rightLimit = paragraph.vmethod_12().vmethod_48() - paragraph.vmethod_27();
		int contentEnd = this.tabStart + width + contentWidth;
		if (contentEnd <= lineEnd)
		{
			return width;
		}
		if (tabEnd < lineEnd)
		{
			width = lineEnd - contentWidth - this.tabStart;
		}
		else if (paragraph.method_0().method_88())
		{
			if (tabEnd > rightLimit)
			{
				width = lineEnd - contentWidth - this.tabStart;
			}
			else if (contentEnd > rightLimit)
			{
				width = rightLimit - contentWidth - this.tabStart;
			}
		}
		// A negative width is replaced by the end point minus the width of the text after the tab
		// that fits before that point.
		if (width < 0)
		{
			TextCursor cursor = new TextCursor(this.currentTab.method_55(), null);
			int fitting = TabLayout.MeasureUpTo(cursor, this.tabStart + width + contentWidth);
			width = this.tabStart + width + contentWidth - fitting;
		}
		return width;
	}

	/// <summary>
	/// Applies only when CharacterRules.smethod_4 accepts the node; it subtracts the widths of the
	/// unbroken run of whitespace nodes just before it.
	/// </summary>
	private int AdjustForPrecedingNodes(ContentNode node, int position)
	{
		if (CharacterRules.smethod_4(node.vmethod_45()))
		{
			for (ContentNode previous = node.method_64(); previous != null; previous = previous.method_64())
			{
				if (previous.vmethod_49() != ShadingKind.Whitespace)
				{
					break;
				}
				position -= previous.vmethod_31();
			}
		}
		return position;
	}

	/// <summary>
	/// Passes the value tracked for each tab of this paragraph to that tab, then calls method_1 on
	/// the tracker.
	/// </summary>
	internal void UpdateTabsForParagraph(Paragraph2 paragraph)
	{
		Tracker.TabStopCursor cursor = this.tracker.method_5();
		while (cursor.method_0())
		{
			TabNode tab = (TabNode)cursor.method_4();
			if (tab.method_50() && tab.vmethod_12() == paragraph)
			{
				tab.vmethod_70(cursor.method_5());
			}
		}
		this.tracker.method_1();
	}

	/// <summary>
	/// leaderCleared and shiftRequired are left unchanged.
	/// </summary>
	internal void Reset()
	{
		this.currentTab = null;
		this.tabStart = 0;
		this.tabWidth = 0;
		this.alignment = TabAlignment.Left;
	}

	internal TabNode GetCurrentTab()
	{
		return this.currentTab;
	}

	internal int GetTabWidth()
	{
		return this.tabWidth;
	}

	internal bool IsLeaderCleared()
	{
		return this.leaderCleared;
	}

	internal TabAlignment GetAlignment()
	{
		return this.alignment;
	}

	/// <summary>
	/// Returns how much of the content lies before its decimal point, so ArrangeTab can align that
	/// point with the stop.
	/// </summary>
	private int GetDecimalOffset(ContentNode tab, ContentNode stopNode, int position, int lineEnd)
	{
		TextCursor cursor = new TextCursor(tab.method_55(), null);
		cursor.method_3();
		char decimalSeparator = NumberParser.smethod_82();
		char groupSeparator = NumberParser.smethod_83();
		ContentNode node = cursor.method_13();
		// Finds the first text node to decide whether the content starts with a digit.
		while (node != null && node != stopNode && !CharacterRules.smethod_2(node.vmethod_45()))
		{
			node = node.method_55();
		}
		bool hasDigits = CharacterRules.smethod_2(node.vmethod_45()) && char.IsDigit(node.vmethod_46()[0]);
		int pending = 0;
		int offset = 0;
		while (cursor.method_13() != stopNode)
		{
			if (CharacterRules.smethod_2(cursor.method_13().vmethod_45()))
			{
				// Stops at the decimal separator or, once digits are seen, at the first character
				// that is neither digit nor group separator. With '.' and ',' as separators,
				// "1,234.5" stops at '.', and "12 kg" stops at the space.
				if (cursor.method_7() == decimalSeparator || (hasDigits && !char.IsDigit(cursor.method_7()) && cursor.method_7() != groupSeparator))
				{
					offset += pending;
					break;
				}
				if (!hasDigits && char.IsDigit(cursor.method_7()))
				{
					hasDigits = true;
				}
				// Widths build up in pending and move into offset when method_14 is true, which
				// adds the whole node width; the pending part is added only at the stop.
				pending += cursor.method_11();
				if (cursor.method_14())
				{
					offset += cursor.method_13().vmethod_31();
					pending = 0;
				}
			}
			else
			{
				offset += cursor.method_13().vmethod_69();
			}
			if (!cursor.method_2())
			{
				break;
			}
		}
		int contentWidth = position - this.tabStart;
		// Example: tabWidth 3000, tabStart 1000, position 2500 and offset 1000 give required 3500;
		// with lineEnd 5000, available is 4000, so 1000 is returned.
		int requiredWidth = this.tabWidth + contentWidth - offset;
		int available = lineEnd - this.tabStart;
		if (requiredWidth <= available)
		{
			return offset;
		}
		bool inCell = tab.vmethod_12().vmethod_12().vmethod_11() == NodeKind.Cell;
		if (this.tabWidth > available && !tab.method_0().method_88())
		{
			if (inCell && tab.method_20())
			{
				offset += requiredWidth - available - 4000;
			}
			return offset;
		}
		// Content that fits shifts left by exactly the overflow.
		if (contentWidth <= available)
		{
			return offset + requiredWidth - available;
		}
		this.shiftRequired = !tab.method_20();
		offset = TabLayout.MeasureUpTo(cursor, available);
		return offset + this.tabWidth - available;
	}

	/// <summary>
	/// Adds step widths while the total stays within limit; widths 400, 400, 400 with limit 1000
	/// give 800.
	/// </summary>
	private static int MeasureUpTo(TextCursor cursor, int limit)
	{
		int total = 0;
		cursor.method_3();
		do
		{
			int width = cursor.method_11();
			if (total + width > limit)
			{
				break;
			}
			total += width;
		}
		while (cursor.method_2());
		return total;
	}

	public bool IsShiftRequired()
	{
		return this.shiftRequired;
	}

	/// <summary>
	/// All five conditions must hold; when they do, LayoutTab treats the tab as at line start.
	/// </summary>
	private static bool UsesZeroIndent(Paragraph2 paragraph)
	{
		return paragraph.method_0().method_68() && paragraph.method_49().method_25().method_49() && paragraph.method_79() && paragraph.method_49().method_35() < 0 && paragraph.method_49().method_34() < 0;
	}
}

/// <summary>
/// Always reports IsAbsolute, so LayoutTab sizes it through smethod_2 against offset plus indent
/// rather than the current position.
/// </summary>
internal sealed class AbsoluteTab : TabNode
{
	private readonly TabAlignment alignment;
	private readonly TabRelativeTo relativeTo;

	private AbsoluteTab(TabAlignment alignment, TabRelativeTo relativeTo)
	{
		this.alignment = alignment;
		this.relativeTo = relativeTo;
	}

	internal static AbsoluteTab Create(AbsolutePositionTab source)
	{
		AbsoluteTab tab = new AbsoluteTab(AbsoluteTab.ToTabAlignment(source.method_40()), source.method_42());
		tab.vmethod_57(AbsoluteTab.ToTabLeader(source.method_44()));
		return tab;
	}

	internal override bool IsAbsolute()
	{
		return true;
	}

	internal TabAlignment GetTabAlignment()
	{
		return this.alignment;
	}

	internal TabRelativeTo GetRelativeTo()
	{
		return this.relativeTo;
	}

	internal override ContentNode Clone()
	{
		AbsoluteTab copy = new AbsoluteTab(this.alignment, this.relativeTo);
		copy.vmethod_57(this.vmethod_56());
		this.vmethod_80(copy);
		// The copy gets alignment, relativeTo and leader here, and vmethod_80 copies whatever else
		// the base handles.
		return copy;
	}

	private static TabLeader ToTabLeader(TabLeaderCode code)
	{
		switch (code)
		{
		default:
			throw new InvalidOperationException("Unexpected leader character value.");
		case TabLeaderCode.Dot:
			return TabLeader.Dots;
		case TabLeaderCode.Hyphen:
			return TabLeader.Dashes;
		case TabLeaderCode.MiddleDot:
			return TabLeader.MiddleDot;
		case TabLeaderCode.None:
			return TabLeader.None;
		case TabLeaderCode.Underscore:
			return TabLeader.Line;
		}
	}

	/// <summary>
	/// Only Left, Center and Right are mapped; any other code throws.
	/// </summary>
	private static TabAlignment ToTabAlignment(TabAlignmentCode code)
	{
		switch (code)
		{
		default:
			throw new InvalidOperationException("Unexpected alignment value.");
		case TabAlignmentCode.Left:
			return TabAlignment.Left;
		case TabAlignmentCode.Center:
			return TabAlignment.Center;
		case TabAlignmentCode.Right:
			return TabAlignment.Right;
		}
	}
}
