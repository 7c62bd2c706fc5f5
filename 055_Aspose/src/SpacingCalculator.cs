/*
 * Lays out one line of a paragraph by walking a TextCursor over its content nodes, adding up
 * widths against the paragraph's available width and choosing where the line ends. Layout sets the
 * paragraph-wide flags and start position, then LayoutLine runs the measuring loop and hands over
 * to FinishLine. FinishLine settles the break point, through FindBreakPoint with optional kinsoku
 * rules, and may re-run LayoutLine to try compressed or expanded spacing. It then moves the nodes
 * past the break into the next paragraph, or pulls them back from later ones. The instance fields
 * hold the state of one line across these calls, and ResetState clears them before each fresh
 * pass.
 */
using Aspose.Words;
using Aspose.Words.Fields;
using Aspose.Words.Lists;
using System;

internal sealed class SpacingCalculator
{
	private Paragraph2 paragraph;

	/// <summary>
	/// Starts as Initial in Layout. While Initial, each node gets vmethod_78, ApplyIndentShift
	/// runs, and FinishLine may switch to Reflow to lay the line out a second time.
	/// </summary>
	private LineBreakPhase phase;

	private TabLayout tabLayout;

	/// <summary>
	/// Set only by ApplyIndentShift and passed to IndentAdjuster with its negation.
	/// </summary>
	private int indentShift;

	private LineBreakInfo lineBreakInfo;

	/// <summary>
	/// Running width from the line start. An adjusting pass starts it at adjustStartWidth instead
	/// of zero.
	/// </summary>
	private int currentWidth;

	/// <summary>
	/// Horizontal start of the line. GetNodeWidth passes it to tab layout, and UpdateAutoTab
	/// measures the auto-tab offset from it.
	/// </summary>
	private int startPosition;

	/// <summary>
	/// Gates every width-based break decision and the recording of adjustStartNode. It is cleared
	/// once a cleared-leader tab is allowed to run past the width.
	/// </summary>
	private bool canBreak;

	/// <summary>
	/// True means the cursor already sits on the final break. False makes FinishLine search
	/// backwards with FindBreakPoint. ResetState sets it to true.
	/// </summary>
	private bool breakResolved;

	private TextCursor cursor;

	/// <summary>
	/// Temporary tab inserted at the line head by UpdateAutoTab(true). CompleteLayout removes it
	/// again, and FindBreakPoint never breaks in front of it.
	/// </summary>
	private TabNode autoTab;

	/// <summary>
	/// Set by TryArrangeTab when the resolved tab is decimal, and cleared by the first non-numeric
	/// node measured in the simple path.
	/// </summary>
	private bool decimalTabActive;

	private SpacingAdjuster spacingAdjuster;

	/// <summary>
	/// Set when the spacing adjuster settles the break. FinishLine then inserts a new
	/// ParagraphMarker after splitting.
	/// </summary>
	private bool needsParagraphMark;

	/// <summary>
	/// First node, once per line, that overflows the plain width while the paragraph has a layout
	/// mode. TryAdjustSpacing restarts the line from here.
	/// </summary>
	private ContentNode adjustStartNode;

	private int adjustStartWidth;

	/// <summary>
	/// Extra width allowed past vmethod_31 on an adjusting pass, computed by
	/// TabNodeUtils.smethod_3. It is zero otherwise.
	/// </summary>
	private int adjustAllowance;

	/// <summary>
	/// True only during the nested LayoutLine run from TryAdjustSpacing. It keeps the cursor and
	/// width, and it changes how tabs are treated.
	/// </summary>
	private bool isAdjusting;

	private bool allowOverflow;

	private bool useCompressedSpacing;

	/// <summary>
	/// Position saved by the compressed-spacing path. IsPastSavedCursor compares the final cursor
	/// against it.
	/// </summary>
	private TextCursor savedCursor;

	/// <summary>
	/// Entry point for one line. It caches the paragraph, its line-break info and two spacing
	/// flags, then fixes the start position and runs LayoutLine in the Initial phase.
	/// </summary>
	internal void Layout(Paragraph2 para, int position)
	{
		this.paragraph = para;
		this.lineBreakInfo = this.paragraph.method_49().method_25();
		this.allowOverflow = !this.paragraph.method_0().method_88();
		this.useCompressedSpacing = SpacingCalculator.IsSupportedStory(this.paragraph.vmethod_12().vmethod_11()) && SpacingCalculator.CanCompressSpacing(this.paragraph);
		// int.MinValue means no position was supplied. Metrics are then prepared and the start
		// comes from the owner's vmethod_44.
		if (position == -2147483648)
		{
			MetricsHelper.smethod_0(para);
			this.startPosition = para.vmethod_12().vmethod_44();
		}
		else
		{
			this.startPosition = position;
		}
		this.phase = LineBreakPhase.Initial;
		this.LayoutLine();
	}

	/// <summary>
	/// Main measuring loop. Each iteration either adds a whole node and moves to the next one,
	/// measures the current node piece by piece, or ends the line. FinishLine always runs after the
	/// loop exits, unless method_1 is false at the start.
	/// </summary>
	private void LayoutLine()
	{
		// On an adjusting pass TryAdjustSpacing has already placed the cursor and width. Resetting
		// here would discard them.
		if (!this.isAdjusting)
		{
			this.ResetState();
		}
		if (!this.paragraph.method_1())
		{
			return;
		}
		bool forceBreakCheck = false;
		bool pendingSymbols = false;
		// The allowance widens the limit only while adjusting. For example, width 5000 with
		// allowance 300 gives 5300.
		int limit = this.paragraph.vmethod_31() + (this.isAdjusting ? this.adjustAllowance : 0);
		while (true)
		{
			// A field range is measured as one unit. If it does not fit and is not the line's
			// first node, the cursor steps back and FindBreakPoint chooses the break. Otherwise
			// its whole width is added and the cursor jumps past its end.
			if (this.CurrentNode().method_40())
			{
				FieldRange range = this.CurrentNode().method_43();
				ContentNode firstNode = TextCursor.smethod_0(this.paragraph.method_52(), null, null, true, false);
				if (this.currentWidth + range.method_2() > limit && this.CurrentNode() != firstNode)
				{
					this.cursor.method_1();
					this.breakResolved = false;
					break;
				}
				this.currentWidth += range.method_2();
				this.cursor.method_5(range.method_1().method_55(), false);
				continue;
			}
			if (this.phase == LineBreakPhase.Initial)
			{
				this.CurrentNode().vmethod_78();
			}
			// Whitespace excludes tab nodes, which is why tabs are measured in the detailed path.
			bool isWhitespace = this.CurrentNode().vmethod_49() == ShadingKind.Whitespace && this.CurrentNode().vmethod_45() != 12803;
			bool isBreakable = CharacterRules.smethod_2(this.CurrentNode().vmethod_45());
			int nextWidth = this.currentWidth;
			// Symbol nodes (kind 11799, cast to SymbolNode) report their width through method_110
			// and not vmethod_31.
			if (this.CurrentNode().vmethod_45() == 11799)
			{
				nextWidth += ((SymbolNode)this.CurrentNode()).method_110();
			}
			else
			{
				nextWidth += this.CurrentNode().vmethod_31();
			}
			// A node fits only when smethod_2 accepts its kind and the whole node stays within the
			// limit. Anything else that is not whitespace is measured piece by piece below.
			bool fits = isBreakable && nextWidth <= limit;
			// The Asian-overflow test uses the plain width without the allowance, so the restart
			// node is the one that first passes vmethod_31.
			bool overflowsAsian = TabNodeUtils.smethod_15(this.CurrentNode()) && this.CurrentNode().vmethod_45() != 12803 && nextWidth > this.paragraph.vmethod_31();
			if (this.paragraph.method_89() != LayoutMode2.None && this.adjustStartNode == null && this.canBreak && overflowsAsian)
			{
				this.adjustStartWidth = this.currentWidth;
				this.adjustStartNode = this.CurrentNode();
			}
			// Non-fitting symbols are stepped over and remembered. If a later node also does not
			// fit, the run is pushed back by the branch that follows.
			if (!fits && this.CurrentNode().vmethod_45() == 11799)
			{
				pendingSymbols = true;
				this.cursor.method_5(this.CurrentNode().method_55(), false);
				continue;
			}
			if (!fits && pendingSymbols)
			{
				// Steps back at least twice, then keeps stepping while on a symbol node. It stops
				// on the first non-symbol, and FindBreakPoint finishes the break from there.
				this.cursor.method_1();
				do
				{
					this.cursor.method_1();
				}
				while (this.CurrentNode().vmethod_45() == 11799);
				this.breakResolved = false;
				break;
			}
			if (!fits && this.CurrentNode() is StoryEndNode)
			{
				this.BreakBeforeStoryEnd();
				break;
			}
			pendingSymbols = false;
			// While adjusting, a tab ends the line right before itself, and that break is final.
			if (this.isAdjusting && this.CurrentNode().vmethod_45() == 12803)
			{
				this.cursor.method_1();
				this.breakResolved = true;
				break;
			}
			// While adjusting, nodes accepted by smethod_17 are skipped as a group. If the node
			// after them passes smethod_15, the line breaks after the last skipped node.
			if (this.isAdjusting && TabNodeUtils.smethod_17(this.CurrentNode()))
			{
				ContentNode tabStop = this.SkipTabNodes();
				if (TabNodeUtils.smethod_15(this.CurrentNode()))
				{
					this.cursor.method_5(tabStop, true);
					this.breakResolved = true;
					break;
				}
				continue;
			}
			else
			{
				// Once any node reports vmethod_82, forceBreakCheck stays set for the rest of the
				// line. Later smethod_17 and kind 10528 nodes then also take the detailed path.
				if (this.CurrentNode().vmethod_82())
				{
					forceBreakCheck = true;
				}
				if (!isWhitespace && !fits && (forceBreakCheck || (!TabNodeUtils.smethod_17(this.CurrentNode()) && this.CurrentNode().vmethod_45() != 10528)))
				{
					// A pending tab that is resolved here moves the cursor past that tab, and the
					// loop measures again from there.
					if (this.TryArrangeTab())
					{
						continue;
					}
					// Kinds accepted by smethod_4 end the line right here with the break settled,
					// unless vmethod_90 is true.
					if (!CharacterRules.smethod_4(this.CurrentNode().vmethod_45()) || this.CurrentNode().vmethod_90())
					{
						if (this.CurrentNode().vmethod_45() == 10754)
						{
							this.cursor.method_1();
							break;
						}
						int nodeWidth = this.GetNodeWidth();
						// int.MaxValue marks a piece that cannot be measured. On the line's first
						// node it counts as zero, so the line still takes something. Elsewhere the
						// line breaks before it.
						if (nodeWidth == 2147483647)
						{
							if (this.paragraph.method_52() == this.CurrentNode())
							{
								nodeWidth = 0;
							}
							else
							{
								this.breakResolved = true;
								this.cursor.method_1();
								break;
							}
						}
						this.currentWidth += nodeWidth;
						bool leaderCleared = false;
						bool isClearTab = false;
						int position = this.currentWidth;
						if (this.CurrentNode().vmethod_45() == 12803)
						{
							TabNode tab = (TabNode)this.CurrentNode();
							leaderCleared = this.tabLayout.IsLeaderCleared();
							isClearTab = tab.vmethod_91();
							// A tab with zero width is still pending, so its expected width from
							// tabLayout is added to the position being tested.
							if (nodeWidth == 0)
							{
								position += this.tabLayout.GetTabWidth();
							}
						}
						if (this.canBreak && this.CurrentNode().vmethod_49() != ShadingKind.Whitespace)
						{
							// A cleared-leader tab that is not a clear tab may run past the width
							// when overflow is allowed or the position stays under the owner's
							// vmethod_48. canBreak is then cleared, and no later piece on this
							// line triggers a break.
							if (!isClearTab && leaderCleared && position >= this.paragraph.vmethod_31() && (this.allowOverflow || position < this.paragraph.vmethod_12().vmethod_48()))
							{
								this.canBreak = false;
							}
							else if (position > limit && this.tabLayout.GetCurrentTab() == null)
							{
								this.breakResolved = false;
								// When method_10 holds, the cursor moves with method_2. If that
								// lands on an smethod_4 kind, the line ends there, unless the node
								// is kind 25604 with method_125().vmethod_13() true.
								if (this.cursor.method_10())
								{
									bool isInlineShape = this.CurrentNode().vmethod_45() == 25604 && ((RenderContext)this.CurrentNode()).method_125().vmethod_13();
									this.cursor.method_2();
									if (CharacterRules.smethod_4(this.CurrentNode().vmethod_45()) && !isInlineShape)
									{
										this.breakResolved = true;
										break;
									}
								}
								else if (this.CurrentNode().vmethod_45() == 12803 || this.CurrentNode().vmethod_45() == 25604)
								{
									this.breakResolved = true;
								}
								if (SpacingCalculator.IsAsianText(this.CurrentNode()))
								{
									this.breakResolved = true;
								}
								if (this.decimalTabActive && this.tabLayout.IsShiftRequired())
								{
									this.breakResolved = true;
								}
								// Width before the overflowing piece. For example, currentWidth
								// 5200 after adding a 400-wide piece gives 4800.
								int previousWidth = this.currentWidth - nodeWidth;
								// Compressed-spacing path, taken when the piece before fit. The
								// position is saved and the cursor moves on. On BreakAfter or
								// method_93 the loop goes on measuring past the saved point, and
								// FinishLine later learns of this through IsPastSavedCursor.
								if (this.useCompressedSpacing && SpacingCalculator.IsCompressible(this.CurrentNode()) && TabCompatibility.smethod_0(this.CurrentNode(), this.cursor.method_7()) && previousWidth <= limit)
								{
									this.SaveCursor();
									this.cursor.method_2();
									if (this.CurrentNode().vmethod_49() == ShadingKind.BreakAfter || this.CurrentNode().method_93())
									{
										continue;
									}
									if (CharacterRules.smethod_4(this.CurrentNode().vmethod_45()))
									{
										this.breakResolved = true;
									}
									break;
								}
								// Default overflow handling. The cursor steps back, then one
								// trailing space may be skipped, and then the spacing adjuster
								// gets the chance to settle the break at previousWidth.
								this.cursor.method_1();
								this.SkipTrailingSpace();
								this.AdjustSpacing(previousWidth);
								break;
							}
						}
						// When method_9 reports true, the line ends with the cursor where it is.
						// Otherwise the next piece of the same node is measured.
						if (this.cursor.method_9())
						{
							break;
						}
						this.cursor.method_2();
					}
					else
					{
						this.breakResolved = true;
						break;
					}
				}
				else
				{
					if (CharacterRules.smethod_0(this.CurrentNode().vmethod_45()) != ShadingKind.Numeric)
					{
						this.decimalTabActive = false;
					}
					// A paragraph marker is handed to the frame record instead of adding its
					// width.
					ParagraphMarker marker = this.CurrentNode() as ParagraphMarker;
					if (marker != null)
					{
						FrameRecord record = this.paragraph.vmethod_2().method_24();
						record.method_4(marker);
						record.method_7();
					}
					else
					{
						this.currentWidth += this.CurrentNode().vmethod_31();
					}
					this.cursor.method_5(this.CurrentNode().method_55(), false);
				}
			}
		}
		this.FinishLine();
	}

	/// <summary>
	/// Skips at most one whitespace node after the break. When method_14 then holds and the
	/// following kind is an smethod_4 kind, the break is final there. Otherwise the cursor steps
	/// back one.
	/// </summary>
	private void SkipTrailingSpace()
	{
		if (this.CurrentNode().vmethod_49() != ShadingKind.Whitespace)
		{
			return;
		}
		this.cursor.method_2();
		if (!this.cursor.method_14())
		{
			return;
		}
		this.cursor.method_2();
		if (CharacterRules.smethod_4(this.CurrentNode().vmethod_45()))
		{
			this.breakResolved = true;
			return;
		}
		this.cursor.method_1();
	}

	/// <summary>
	/// Creates the adjuster on first use and passes it the allowance for adjusting passes only. A
	/// true result fixes the break and asks FinishLine for a new paragraph mark.
	/// </summary>
	private void AdjustSpacing(int width)
	{
		if (this.spacingAdjuster == null)
		{
			this.spacingAdjuster = new SpacingAdjuster();
		}
		int allowance = this.isAdjusting ? this.adjustAllowance : 0;
		if (this.spacingAdjuster.method_0(this.paragraph, allowance, this.cursor, width))
		{
			this.breakResolved = true;
			this.needsParagraphMark = true;
		}
	}

	/// <summary>
	/// Builds a ParagraphMarker with the format of the paragraph's method_57 node and the position
	/// of the current node. It moves the method_86 flag from that node to the marker, then
	/// registers the marker with the frame record.
	/// </summary>
	internal void InsertParagraphMark()
	{
		ParagraphMarker marker = new ParagraphMarker();
		marker.method_67(this.paragraph.method_57().method_66());
		marker.method_45(this.CurrentNode().method_44());
		marker.vmethod_4(this.paragraph.vmethod_3());
		if (this.paragraph.method_57().method_86())
		{
			this.paragraph.method_57().method_87(false);
			marker.method_87(true);
		}
		this.paragraph.vmethod_2().method_24().method_1(this.paragraph.vmethod_3(), this.paragraph.method_57(), marker);
		this.paragraph.vmethod_2().method_24().method_7();
	}

	/// <summary>
	/// If the paragraph's method_57 node is a ParagraphMarker, it goes back to the frame record
	/// with method_29 set true during the call. ResetState runs this before each fresh pass.
	/// </summary>
	internal void ReinsertMarker()
	{
		ParagraphMarker marker = this.paragraph.method_57() as ParagraphMarker;
		if (marker != null)
		{
			this.paragraph.method_29(true);
			this.paragraph.vmethod_2().method_24().method_4(marker);
			this.paragraph.method_29(false);
		}
	}

	/// <summary>
	/// With insert true and no auto tab yet, a decimal auto tab may be put at the line head. Any
	/// other call, including insert true while an auto tab exists, removes the current one, if
	/// there is one.
	/// </summary>
	private void UpdateAutoTab(bool insert)
	{
		// Insertion needs all of these: a BorderLayout parent whose method_5 is false, exactly one
		// tab stop, that stop decimal, and no tab already at method_70.
		if (insert && this.autoTab == null)
		{
			if (!(this.paragraph.vmethod_7().vmethod_7() is BorderLayout))
			{
				return;
			}
			if (this.paragraph.vmethod_7().vmethod_7().method_5())
			{
				return;
			}
			if (this.paragraph.method_49().method_25().method_64().method_17() != 1)
			{
				return;
			}
			if (this.paragraph.method_49().method_25().method_64().method_13()[0] != TabAlignment.Decimal)
			{
				return;
			}
			if (this.autoTab == null && this.paragraph.method_70().vmethod_45() == 12803)
			{
				return;
			}
			// Measures the offset to the text edge from the right when vmethod_52 holds. For
			// example, edge 720 at start 0 gives offset 720, which is less than a stop at 1440, so
			// the tab is inserted.
			int edge = this.paragraph.vmethod_52() ? (this.paragraph.vmethod_12().vmethod_31() - this.paragraph.method_13()) : this.paragraph.vmethod_27();
			int offset = edge - this.startPosition;
			if (offset >= this.paragraph.method_49().method_25().method_64().method_18()[0])
			{
				return;
			}
			this.autoTab = new TabNode();
			this.autoTab.method_21(true);
			this.autoTab.method_67(FontFormat.smethod_5(this.CurrentNode().method_66()));
			this.autoTab.method_45(this.CurrentNode().method_44());
			this.autoTab.vmethod_4(this.paragraph.vmethod_3());
			this.paragraph.method_49().vmethod_27(null, this.paragraph.method_52(), this.autoTab, false);
			this.paragraph.vmethod_49(this.autoTab);
			// The auto tab is now the first node, so the cursor is rebuilt to start on it.
			this.cursor = new TextCursor(this.paragraph.method_52(), null);
			this.cursor.method_3();
		}
		else
		{
			if (this.autoTab == null)
			{
				return;
			}
			this.paragraph.method_29(true);
			this.paragraph.vmethod_50(this.autoTab, false);
			this.paragraph.method_49().vmethod_25(this.autoTab);
			this.autoTab = null;
			this.paragraph.method_29(false);
		}
	}

	/// <summary>
	/// Starts a fresh pass. Width, flags, tab state and layout mode are cleared, and the marker is
	/// reinserted before the cursor is placed on the first node. The auto tab and indent shift are
	/// applied last because UpdateAutoTab can replace the cursor.
	/// </summary>
	private void ResetState()
	{
		this.currentWidth = 0;
		this.canBreak = true;
		this.breakResolved = true;
		this.tabLayout = new TabLayout();
		this.needsParagraphMark = false;
		this.adjustAllowance = 0;
		this.adjustStartNode = null;
		this.adjustStartWidth = 0;
		this.paragraph.method_91(LayoutMode2.None);
		this.ClearSavedCursor();
		this.ReinsertMarker();
		this.cursor = new TextCursor(this.paragraph.method_52(), null);
		this.cursor.method_3();
		if (!this.paragraph.method_1())
		{
			return;
		}
		this.UpdateAutoTab(true);
		this.ApplyIndentShift();
	}

	/// <summary>
	/// Sums node widths from startNode up to the end cursor's node, with tabs sized by tabLayout.
	/// The result keeps only the total up to the last smethod_15 node. If the end node passes
	/// smethod_15, the cursor's partial width is added for breakable kinds. Trimming drops one
	/// character's vmethod_60, and the mark and end-symbol widths are added on request.
	/// </summary>
	private int MeasureWidth(ContentNode startNode, TextCursor endCursor, bool includeMark, bool trimLast)
	{
		ContentNode endNode = endCursor.method_13();
		int total = 0;
		int result = 0;
		ContentNode lastAsianNode = null;
		for (ContentNode node = startNode; node != endNode; node = node.method_55())
		{
			if (node == null)
			{
				break;
			}
			if (node.method_38())
			{
				TabNode tab = node as TabNode;
				total += ((tab != null) ? this.tabLayout.method_5(tab) : node.vmethod_31());
				if (TabNodeUtils.smethod_15(node))
				{
					result = total;
					lastAsianNode = node;
				}
			}
		}
		bool endIsAsian;
		if (endIsAsian = TabNodeUtils.smethod_15(endNode))
		{
			result = total;
			if (CharacterRules.smethod_2(endNode.vmethod_45()))
			{
				result += endCursor.method_12();
			}
		}
		if (trimLast)
		{
			result -= (endIsAsian ? endNode.vmethod_60(endCursor.method_15()) : lastAsianNode.vmethod_60(lastAsianNode.vmethod_48() - 1));
		}
		if (includeMark)
		{
			result += ParagraphMarker.smethod_3(this.paragraph, endCursor.method_13().method_66());
		}
		if (endCursor.method_13().vmethod_45() == 11799)
		{
			result += ((SymbolNode)endCursor.method_13()).method_110();
		}
		return result;
	}

	/// <summary>
	/// Settles the line. It searches for a break if needed, may try adjusted spacing, and in the
	/// Initial phase may re-run the whole line after changing run marks. After that it splits the
	/// nodes at the cursor, refreshes them, inserts any pending mark and completes layout.
	/// </summary>
	private void FinishLine()
	{
		if (!this.breakResolved)
		{
			SpacingCalculator.FindBreakPoint(this.paragraph.method_52(), this.cursor, this.autoTab, this.CreateKinsokuRules());
		}
		bool pastSaved = this.IsPastSavedCursor();
		bool nextIsTab = this.CurrentNode().method_55() != null && this.CurrentNode().method_55().vmethod_45() == 12803;
		// Adjusted spacing is tried only from the normal pass and only when the next node is not a
		// tab.
		if (this.adjustStartNode != null && !this.isAdjusting && !nextIsTab)
		{
			this.TryAdjustSpacing(ref pastSaved);
		}
		else if (this.adjustStartNode != null && this.isAdjusting)
		{
			return;
		}
		this.paragraph.method_93(pastSaved);
		bool hasPair = this.paragraph.method_83(this.CurrentNode());
		if (this.phase == LineBreakPhase.Initial)
		{
			ContentNode firstNode = null;
			ContentNode lastNode = null;
			if (hasPair)
			{
				NodePair pair = new NodePair();
				pair.method_0(this.paragraph.method_52(), this.CurrentNode());
				firstNode = pair.method_1();
				lastNode = pair.method_2();
			}
			else
			{
				firstNode = this.paragraph.method_52();
				lastNode = this.CurrentNode();
			}
			// ApplyRunMarks returns true when it set run flags. The line is then laid out again
			// under Reflow, and that nested pass does the split. Otherwise the phase becomes
			// Measured and the split happens here.
			this.phase = SpacingCalculator.ApplyRunMarks(firstNode, lastNode) ? LineBreakPhase.Reflow : LineBreakPhase.Measured;
			if (this.phase == LineBreakPhase.Reflow)
			{
				this.LayoutLine();
				if (SpacingCalculator.ClearTrailingMarks(this.paragraph.method_53(), this.paragraph.method_55()))
				{
					this.CompleteLayout();
				}
				this.phase = LineBreakPhase.Initial;
				return;
			}
		}
		SpacingCalculator.SplitAtCursor(this.paragraph, this.cursor);
		SpacingCalculator.RefreshNodes(this.paragraph.method_52());
		if (this.needsParagraphMark)
		{
			this.InsertParagraphMark();
		}
		if (hasPair)
		{
			new NodePair().method_0(this.paragraph.method_52(), this.paragraph.method_57());
		}
		else if (this.paragraph.method_84())
		{
			NodePair.smethod_0(this.paragraph);
		}
		this.paragraph.vmethod_1(true);
		this.CompleteLayout();
	}

	/// <summary>
	/// Re-runs the line from adjustStartNode with the extra allowance. It then keeps or rejects the
	/// new break by comparing the average gap per counted node. The original cursor, mark flag and
	/// past-saved flag are copied first so a rejection can restore them.
	/// </summary>
	private void TryAdjustSpacing(ref bool pastSaved)
	{
		this.adjustAllowance = TabNodeUtils.smethod_3(this.paragraph.method_52(), this.CurrentNode(), this.paragraph.method_89());
		if (this.adjustAllowance <= 0)
		{
			return;
		}
		bool originalNeedsMark = this.needsParagraphMark;
		bool originalPastSaved = pastSaved;
		TextCursor originalCursor = new TextCursor(this.cursor);
		this.needsParagraphMark = false;
		this.breakResolved = true;
		this.ClearSavedCursor();
		this.isAdjusting = true;
		this.cursor.method_5(this.adjustStartNode, false);
		this.currentWidth = this.adjustStartWidth;
		this.LayoutLine();
		bool adjustedPastSaved = this.IsPastSavedCursor();
		this.isAdjusting = false;
		// The same break was reached, so only the layout mode is set, and only when the saved
		// point is passed in the original but not in the adjusted run.
		if (this.CurrentNode() == originalCursor.method_13() && this.cursor.method_15() == originalCursor.method_15())
		{
			if (originalPastSaved && !adjustedPastSaved)
			{
				this.paragraph.method_91(this.paragraph.method_89());
				pastSaved = false;
			}
			return;
		}
		if (this.paragraph.method_89() == LayoutMode2.Expanded)
		{
			this.paragraph.method_91(LayoutMode2.Expanded);
			return;
		}
		int originalCount = TabNodeUtils.smethod_4(this.paragraph.method_52(), originalCursor.method_13(), this.paragraph.method_89());
		int adjustedCount = TabNodeUtils.smethod_4(this.paragraph.method_52(), this.CurrentNode(), this.paragraph.method_89());
		int originalWidth = this.MeasureWidth(this.paragraph.method_52(), originalCursor, originalNeedsMark, originalPastSaved);
		int adjustedWidth = this.MeasureWidth(this.paragraph.method_52(), this.cursor, this.needsParagraphMark, adjustedPastSaved);
		float shortfall = (float)(this.paragraph.vmethod_31() - originalWidth) / (float)originalCount;
		float excess = (float)(adjustedWidth - this.paragraph.vmethod_31()) / (float)adjustedCount;
		// Rejects when the shortfall is under twice the excess, or when the line passes the
		// allowance. For example, width 10000: original 9600 over 4 gives shortfall 100, and
		// adjusted 10150 over 5 gives excess 30. Since 100 is at least 60 and 10150 is within
		// 10300, the compressed break is kept.
		if (shortfall < excess * 2f || adjustedWidth > this.paragraph.vmethod_31() + this.adjustAllowance)
		{
			this.cursor.method_6(originalCursor.method_13(), originalCursor.method_15());
			this.paragraph.method_91(originalPastSaved ? LayoutMode2.Compressed : LayoutMode2.None);
			this.needsParagraphMark = originalNeedsMark;
			pastSaved = false;
			return;
		}
		this.paragraph.method_91(LayoutMode2.Compressed);
		pastSaved = adjustedPastSaved;
	}

	/// <summary>
	/// Updates the tabs, finalises metrics and only then removes the auto tab, so tab positions are
	/// taken while it is still present.
	/// </summary>
	private void CompleteLayout()
	{
		this.tabLayout.UpdateTabsForParagraph(this.paragraph);
		MetricsHelper.smethod_1(this.paragraph);
		this.UpdateAutoTab(false);
	}

	/// <summary>
	/// Runs only in the Initial phase. For list paragraphs whose level alignment is not Left, the
	/// indent shifts back by the leading whitespace width. When method_22 holds, a tab-stop offset
	/// is added, and centred levels halve the result, so 200 of leading space gives -100.
	/// </summary>
	private void ApplyIndentShift()
	{
		if (this.phase != LineBreakPhase.Initial)
		{
			return;
		}
		this.indentShift = 0;
		if (this.lineBreakInfo.method_49() && this.paragraph.method_79() && this.lineBreakInfo.method_47().method_17() != ListLevelAlignment.Left)
		{
			this.indentShift = -this.GetLeadingSpaceWidth();
			if (this.lineBreakInfo.method_64().method_22())
			{
				int tabOffset = this.lineBreakInfo.method_64().method_18()[this.lineBreakInfo.method_64().method_20()] - this.paragraph.vmethod_27();
				this.indentShift += tabOffset - this.lineBreakInfo.method_47().method_19();
			}
			if (this.lineBreakInfo.method_47().method_17() == ListLevelAlignment.Center)
			{
				this.indentShift /= 2;
			}
			IndentAdjuster.smethod_1(this.paragraph, this.indentShift, -this.indentShift);
		}
	}

	/// <summary>
	/// Adds the widths of consecutive kind 9217 whitespace nodes from the cursor, moving with
	/// method_62, and stops at the first node that is not one.
	/// </summary>
	private int GetLeadingSpaceWidth()
	{
		int width = 0;
		ContentNode node = this.CurrentNode();
		while (node.vmethod_45() == 9217)
		{
			if (node.vmethod_49() != ShadingKind.Whitespace)
			{
				break;
			}
			width += node.vmethod_31();
			node = node.method_62();
		}
		return width;
	}

	/// <summary>
	/// Returns false, leaving marks alone, when MarkTrailingNodes reaches the start without a
	/// qualifying node. Otherwise it walks forward to lastNode or stopNode. For each run of nodes
	/// with a method_27 format, it sets opposite method_85/method_87 flags on the two run ends,
	/// swapped when vmethod_52 is true, and clears both flags on inner nodes.
	/// </summary>
	private static bool ApplyRunMarks(ContentNode node, ContentNode lastNode)
	{
		ContentNode stopNode;
		if (SpacingCalculator.MarkTrailingNodes(node, lastNode, out stopNode))
		{
			return false;
		}
		while (node != null)
		{
			if (node.method_88() || CharacterRules.smethod_4(node.vmethod_45()))
			{
				break;
			}
			if (node.method_38() && node.method_66() != null && node.method_66().method_91().method_27())
			{
				ContentNode runEnd = SpacingCalculator.FindRunEnd(node, stopNode);
				if (node.method_60().vmethod_52())
				{
					node.method_85(false);
					runEnd.method_87(false);
					node.method_87(true);
					runEnd.method_85(true);
				}
				else
				{
					node.method_87(false);
					runEnd.method_85(false);
					node.method_85(true);
					runEnd.method_87(true);
				}
				while (node != runEnd)
				{
					node = node.method_56();
					if (node != runEnd)
					{
						node.method_85(false);
						node.method_87(false);
					}
				}
			}
			if (node == lastNode || node == stopNode)
			{
				break;
			}
			node = node.method_56();
		}
		return true;
	}

	/// <summary>
	/// Extends the run while content nodes share the same method_91 object, up to and including
	/// stopNode.
	/// </summary>
	private static ContentNode FindRunEnd(ContentNode node, ContentNode stopNode)
	{
		ContentNode result = node;
		while (node != null)
		{
			if (node.method_38())
			{
				if (node.method_66().method_91() != result.method_66().method_91())
				{
					break;
				}
				result = node;
			}
			if (node == stopNode)
			{
				break;
			}
			node = node.method_56();
		}
		return result;
	}

	/// <summary>
	/// Walks backwards from the line's last node, past one trailing smethod_4 node. Each trailing
	/// node gets method_89, and qualifying ones lose both run flags, with method_87 moved to the
	/// previous node when it shares the run. The result is true when any flags were cleared.
	/// </summary>
	private static bool ClearTrailingMarks(ContentNode firstNode, ContentNode node)
	{
		bool result = false;
		if (node != firstNode && CharacterRules.smethod_4(node.vmethod_45()))
		{
			node = node.method_53();
		}
		while (SpacingCalculator.IsTrailingNode(node))
		{
			if (node.method_66() != null && node.method_66().method_91().method_27())
			{
				result = true;
				if (node != firstNode && node.method_52().method_66().method_91() == node.method_66().method_91())
				{
					node.method_53().method_87(true);
				}
				node.method_87(false);
				node.method_85(false);
			}
			node.method_89(true);
			if (node == firstNode)
			{
				return result;
			}
			node = node.method_53();
		}
		if (node.method_66().method_91().method_27())
		{
			node.method_87(true);
		}
		return result;
	}

	/// <summary>
	/// Walks backwards marking trailing nodes with method_89 while the owner's method_64 stays set.
	/// The first non-trailing node clears it, and the first method_27 node after that becomes
	/// stopNode with the result false. Reaching firstNode or null returns true.
	/// </summary>
	private static bool MarkTrailingNodes(ContentNode firstNode, ContentNode node, out ContentNode stopNode)
	{
		Paragraph2 owner = firstNode.method_60();
		owner.method_65(true);
		stopNode = null;
		if (CharacterRules.smethod_4(node.vmethod_45()))
		{
			if (firstNode == node)
			{
				return true;
			}
			node = node.method_53();
		}
		while (node != null)
		{
			if (owner.method_64())
			{
				if (SpacingCalculator.IsTrailingNode(node))
				{
					node.method_89(true);
				}
				else
				{
					owner.method_65(false);
				}
			}
			if (node.method_66() != null && node.method_66().method_91().method_27() && !owner.method_64())
			{
				stopNode = node;
				return false;
			}
			if (node == firstNode)
			{
				return true;
			}
			node = node.method_53();
		}
		return true;
	}

	/// <summary>
	/// Non-tab pieces take the cursor's method_11 width. Tabs, whose width depends on where they
	/// start, are laid out by tabLayout from the start position and current width.
	/// </summary>
	private int GetNodeWidth()
	{
		if (this.CurrentNode().vmethod_45() != 12803)
		{
			return this.cursor.method_11();
		}
		return this.tabLayout.LayoutTab(this.paragraph, this.startPosition, (TabNode)this.CurrentNode(), this.currentWidth);
	}

	/// <summary>
	/// Applies only when a tab is pending and the current node is a tab or an smethod_4 kind.
	/// ArrangeTab returns the new width, and a vmethod_91 tab that pushes past the width leaves the
	/// break to FindBreakPoint. The cursor moves to the node after the pending tab, which is then
	/// cleared.
	/// </summary>
	private bool TryArrangeTab()
	{
		if (this.tabLayout.GetCurrentTab() != null && (this.CurrentNode().vmethod_45() == 12803 || CharacterRules.smethod_4(this.CurrentNode().vmethod_45())))
		{
			this.currentWidth = this.tabLayout.ArrangeTab(this.CurrentNode(), this.currentWidth, this.paragraph);
			if (this.tabLayout.GetCurrentTab().vmethod_91() && this.currentWidth > this.paragraph.vmethod_31())
			{
				this.breakResolved = false;
			}
			this.cursor.method_5(this.tabLayout.GetCurrentTab().method_55(), false);
			this.decimalTabActive = (this.tabLayout.GetAlignment() == TabAlignment.Decimal);
			this.tabLayout.Reset();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Steps back one, then looks for a kind 10754 node. Inside this paragraph it moves with
	/// method_64, and elsewhere with method_52. The line breaks after that node, or after the
	/// current node when none is found.
	/// </summary>
	private void BreakBeforeStoryEnd()
	{
		this.cursor.method_1();
		ContentNode node = this.CurrentNode();
		while (node != null)
		{
			if (node.vmethod_45() == 10754)
			{
				break;
			}
			node = ((node.method_60() == this.paragraph) ? node.method_64() : node.method_52());
		}
		ContentNode breakNode = node ?? this.CurrentNode();
		this.cursor.method_5(breakNode, true);
		this.breakResolved = true;
	}

	/// <summary>
	/// When method_14 is false, the node is split with vmethod_58 at offset + 1 before the nodes
	/// are moved. A cursor node owned by this paragraph sends the tail onward, and any other owner
	/// means nodes are pulled back.
	/// </summary>
	private static void SplitAtCursor(Paragraph2 para, TextCursor lineCursor)
	{
		if (!lineCursor.method_14())
		{
			lineCursor.method_13();
			lineCursor.method_13().vmethod_58(lineCursor.method_15() + 1);
			lineCursor.method_5(lineCursor.method_13().method_52(), true);
		}
		else if (lineCursor.method_13().method_3() && lineCursor.method_13().vmethod_12() == para)
		{
			return;
		}
		if (para == lineCursor.method_13().vmethod_12())
		{
			SpacingCalculator.MoveTailToNext(para, lineCursor.method_13());
			return;
		}
		SpacingCalculator.PullNodesBack(para, lineCursor.method_13());
	}

	/// <summary>
	/// Nothing moves when lastNode is already the paragraph's last node or belongs elsewhere.
	/// Otherwise every node after it up to the old last node is reassigned to the next paragraph,
	/// which is created if missing and then marked Changed.
	/// </summary>
	private static void MoveTailToNext(Paragraph2 para, ContentNode lastNode)
	{
		if (lastNode == para.method_57())
		{
			return;
		}
		if (lastNode.vmethod_12() != para)
		{
			return;
		}
		if (para.method_50() == null)
		{
			para.method_49().vmethod_27(para, null, new Paragraph2(), true);
		}
		Paragraph2 next = para.method_50();
		ContentNode nextFirst = next.method_52();
		ContentNode node = lastNode;
		ContentNode tail = para.method_57();
		do
		{
			node = node.method_55();
			node.vmethod_13(next);
		}
		while (node != tail);
		next.method_21(lastNode.method_55());
		if (nextFirst == null)
		{
			next.method_23(tail);
		}
		para.method_23(lastNode);
		next.vmethod_16(LayoutFlags.Changed);
	}

	/// <summary>
	/// Reassigns nodes following the paragraph's last node to it, up to lastNode or the end of the
	/// chain. Paragraphs emptied on the way are removed. The final owner is removed too if its last
	/// node was taken, or else starts after the pulled node and is marked Changed.
	/// </summary>
	private static void PullNodesBack(Paragraph2 para, ContentNode lastNode)
	{
		ContentNode node = para.method_57();
		Paragraph2 owner = para;
		while (true)
		{
			ContentNode next = node.method_55();
			if (next == null)
			{
				break;
			}
			node = next;
			owner = node.method_60();
			node.vmethod_13(para);
			if (node == lastNode)
			{
				break;
			}
		}
		para.method_23(node);
		if (owner != para)
		{
			Paragraph2 following;
			for (Paragraph2 current = para.method_50(); current != owner; current = following)
			{
				following = current.method_50();
				current.vmethod_24();
			}
			if (node == owner.method_57())
			{
				owner.vmethod_24();
				return;
			}
			owner.method_21(node.method_55());
			owner.vmethod_16(LayoutFlags.Changed);
			return;
		}
	}

	/// <summary>
	/// Probes backwards from the cursor and applies the first matching rule. Fields are skipped
	/// whole, the auto tab and vmethod_89 stop the search, and BreakAfter, BreakBefore, symbol,
	/// hyphen, kind 9752, kinsoku and shape rules move the cursor. Reaching offset 0 of the line
	/// start leaves it unchanged.
	/// </summary>
	private static void FindBreakPoint(ContentNode lineStart, TextCursor lineCursor, ContentNode stopNode, KinsokuRules rules)
	{
		TextCursor probe = new TextCursor(lineCursor);
		lineStart = TextCursor.smethod_0(lineStart, lineStart, lineCursor.method_13().method_55(), true, false);
		while (true)
		{
			while (probe.method_13().method_40())
			{
				FieldRange range = probe.method_13().method_41();
				if (range.method_0() == lineStart)
				{
					return;
				}
				probe.method_5(range.method_0(), false);
				probe.method_1();
			}
			if (probe.method_13() == stopNode)
			{
				// The break must not fall before the auto tab, so a cursor sitting on it is
				// advanced.
				if (lineCursor.method_13() == stopNode)
				{
					lineCursor.method_2();
				}
				return;
			}
			if (probe.method_13().vmethod_89())
			{
				return;
			}
			if (probe.method_13().vmethod_49() == ShadingKind.BreakAfter && (rules == null || rules.ShouldInsertBreak(probe)))
			{
				lineCursor.method_5(probe.method_13(), true);
				return;
			}
			if (probe.method_13().vmethod_49() == ShadingKind.BreakBefore)
			{
				if (probe.method_13() != lineStart)
				{
					ContentNode previous = TextCursor.smethod_0(probe.method_13().method_52(), lineStart, null, false, false);
					if (previous.vmethod_49() != ShadingKind.Whitespace)
					{
						lineCursor.method_5(previous, true);
						return;
					}
				}
				return;
			}
			if ((probe.method_13().vmethod_45() == 11799 || probe.method_13().vmethod_45() == 11284 || probe.method_13().vmethod_45() == 11285 || (probe.method_13().vmethod_45() == 9217 && probe.method_13().vmethod_46()[probe.method_15()] == '-')) && (rules == null || rules.ShouldInsertBreak(probe)))
			{
				lineCursor.method_6(probe.method_13(), probe.method_15());
				return;
			}
			if (probe.method_13().vmethod_45() == 9752 && !SpacingCalculator.IsBetweenLetters(probe.method_13(), lineStart))
			{
				lineCursor.method_5(probe.method_13(), false);
				return;
			}
			if (rules != null && rules.NeedsSpacing(probe))
			{
				lineCursor.method_6(probe.method_13(), probe.method_15());
				return;
			}
			if (probe.method_13().vmethod_45() == 25604 && !probe.method_13().method_68().method_19().method_46())
			{
				lineCursor.method_5(probe.method_13(), true);
				return;
			}
			if (probe.method_15() == 0 && probe.method_13() == lineStart)
			{
				return;
			}
			probe.method_1();
		}
	}

	/// <summary>
	/// Returns null unless method_64 holds or the cast value of method_86 is at least 14. A null
	/// value makes FindBreakPoint accept every candidate without kinsoku checks.
	/// </summary>
	private KinsokuRules CreateKinsokuRules()
	{
		TextFormatOptions options = this.paragraph.method_0();
		if (!options.method_64() && (int)options.method_86() < 14)
		{
			return null;
		}
		return new KinsokuRules(options);
	}

	/// <summary>
	/// True only when both nearest neighbours found by TextCursor.smethod_0 within the line exist
	/// and both are letters.
	/// </summary>
	private static bool IsBetweenLetters(ContentNode node, ContentNode lineStart)
	{
		ContentNode previous = TextCursor.smethod_0(node.method_52(), lineStart, null, false, false);
		ContentNode next = TextCursor.smethod_0(node.method_55(), lineStart, null, true, false);
		return previous != null && next != null && previous.vmethod_47() == CharacterClass.Letter && next.vmethod_47() == CharacterClass.Letter;
	}

	/// <summary>
	/// Calls vmethod_59 on the node from the line's first node, moving on with method_62 when it
	/// returns false.
	/// </summary>
	private static void RefreshNodes(ContentNode node)
	{
		while (node != null)
		{
			if (!node.vmethod_59())
			{
				node = node.method_62();
			}
		}
	}

	/// <summary>
	/// Text input form fields never count as trailing. BreakAfter nodes, kind 0 nodes and smethod_4
	/// kinds do.
	/// </summary>
	private static bool IsTrailingNode(ContentNode node)
	{
		return !SpacingCalculator.IsTextInputField(node) && (node.vmethod_49() == ShadingKind.BreakAfter || node.vmethod_45() == 0 || CharacterRules.smethod_4(node.vmethod_45()));
	}

	private static bool IsTextInputField(ContentNode node)
	{
		return node is FormFieldNode && ((FormFieldNode)node).method_119() == FieldType.FieldFormTextInput;
	}

	private static bool IsSupportedStory(NodeKind kind)
	{
		switch (kind)
		{
		case NodeKind.Column:
		case NodeKind.HeaderFooter:
		case NodeKind.Footnote:
		case NodeKind.Endnote:
			return true;
		default:
			return kind == NodeKind.Comment;
		}
	}

	/// <summary>
	/// Compression applies in one of two modes. The first is punctuation compression (method_88
	/// false, method_64 true, no justification option). The second is method_88 with a justified
	/// paragraph. Both also need method_17 at or below zero, method_68 true and vmethod_52 false.
	/// </summary>
	private static bool CanCompressSpacing(Paragraph2 para)
	{
		TextFormatOptions options = para.method_49().method_0();
		bool compressPunctuation = !options.method_88() && options.method_64() && options.method_84() == JustificationOption.None;
		bool justified = options.method_88() && para.method_49().method_25().method_50() == ParagraphAlignment.Justify;
		return (compressPunctuation || justified) && para.method_61().method_3().method_17() <= 0f && para.method_49().method_25().method_68() && !para.vmethod_52();
	}

	private static bool IsCompressible(ContentNode node)
	{
		return CharacterRules.smethod_2(node.vmethod_45()) && !(node is ShapeNode2);
	}

	/// <summary>
	/// True when method_70 and method_93 are both false and either the node's font or the one
	/// reached through method_61 passes CharClassifier.smethod_1.
	/// </summary>
	private static bool IsAsianText(ContentNode node)
	{
		return !node.method_61().method_25().method_70() && !node.method_93() && (CharClassifier.smethod_1(node.method_61().method_23().method_66().method_69()) || CharClassifier.smethod_1(node.method_66().method_69()));
	}

	/// <summary>
	/// Moves the cursor past consecutive smethod_17 nodes, starting with the current one, and
	/// returns the last of them.
	/// </summary>
	private ContentNode SkipTabNodes()
	{
		ContentNode result;
		do
		{
			result = this.CurrentNode();
			this.cursor.method_5(this.CurrentNode().method_55(), false);
		}
		while (TabNodeUtils.smethod_17(this.CurrentNode()));
		return result;
	}

	/// <summary>
	/// False when nothing is saved. Otherwise true when NodeRangeTracker.CompareOrder holds for the
	/// saved and current nodes, or when both are the same node and the saved offset is not greater.
	/// </summary>
	private bool IsPastSavedCursor()
	{
		return this.savedCursor != null && (NodeRangeTracker.CompareOrder(this.savedCursor.method_13(), this.cursor.method_13()) || (this.savedCursor.method_13() == this.cursor.method_13() && this.savedCursor.method_15() <= this.cursor.method_15()));
	}

	private void SaveCursor()
	{
		this.savedCursor = new TextCursor(this.cursor);
	}

	private void ClearSavedCursor()
	{
		this.savedCursor = null;
	}

	private ContentNode CurrentNode()
	{
		return this.cursor.method_13();
	}
}
