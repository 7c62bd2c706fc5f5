/*
 * Supplies results for sequence (FieldSeq) and index-entry (FieldXE) fields through
 * IFieldResultProvider, and records the sequence name of index (FieldIndex) fields. A single
 * NumberingVisitor is built on first need, after a BookmarkNameCollector has walked the document.
 * In the deferred layout phase, a SequenceNameFinder walks the document first to decide whether
 * index entries must be tracked. The visitor walks the document once in its constructor and then
 * answers lookups. Layout-dependent sequence fields are resolved through the layout collector,
 * which uses SequenceFieldLocator to find a preceding same-identifier sequence field on the same
 * page.
 */
using Aspose.Words;
using Aspose.Words.Fields;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
internal sealed partial class SequenceNumberer : IFieldResultProvider
{
	private readonly FieldUpdateContext updateContext;

	private readonly Document document;

	/// <summary>
	/// Captured once at construction; IsIndexUpdateAllowed combines it with the phase read at call
	/// time.
	/// </summary>
	private readonly bool isDeferredLayout;

	/// <summary>
	/// Null until the first EnsureNumberingVisitor call. After that it is reused for every field
	/// this provider serves, so all results come from one document walk.
	/// </summary>
	private NumberingVisitor numberingVisitor;

	internal SequenceNumberer(Field field)
	{
		updateContext = field.GetUpdateContext();
		document = field.GetDocument();
		isDeferredLayout = updateContext.GetPhase() == UpdatePhase.DeferredUpdateLayout;
	}

	object IFieldResultProvider.GetValue(Field field)
	{
		return null;
	}

	/// <summary>
	/// Sequence fields always get a result from the visitor. Index entries get one only while
	/// IsIndexUpdateAllowed holds, and every other field type gets null.
	/// </summary>
	FieldResult IFieldResultProvider.GetResult(Field field)
	{
		switch (field.Type)
		{
		case FieldType.FieldSequence:
			EnsureNumberingVisitor();
			return numberingVisitor.GetSequenceResult((FieldSeq)field);
		case FieldType.FieldIndexEntry:
			if (!IsIndexUpdateAllowed())
			{
				return null;
			}
			EnsureNumberingVisitor();
			return numberingVisitor.GetIndexEntryResult((FieldXE)field);
		default:
			return null;
		}
	}

	/// <summary>
	/// Only index fields, and only while index updates are allowed, reach the visitor. Their
	/// SequenceName is stored for later index-entry results, so any index-entry result computed
	/// before this call sees a null sequenceName.
	/// </summary>
	void IFieldResultProvider.Update(Field field)
	{
		if (!IsIndexUpdateAllowed())
		{
			return;
		}
		if (field.Type != FieldType.FieldIndex)
		{
			return;
		}
		FieldIndex fieldIndex = (FieldIndex)field;
		EnsureNumberingVisitor();
		numberingVisitor.SetSequenceName(fieldIndex.SequenceName);
	}

	private void EnsureNumberingVisitor()
	{
		if (numberingVisitor != null)
		{
			return;
		}
		// Index entries are tracked only in the deferred layout phase, and even then only when
		// SequenceNameFinder sees a non-excluded index field that has a sequence name. Each finder
		// walks the whole document, and so does the collector below.
		bool trackIndexEntries = updateContext.GetPhase() == UpdatePhase.DeferredUpdateLayout;
		if (trackIndexEntries)
		{
			SequenceNameFinder finder = new SequenceNameFinder(document, updateContext);
			trackIndexEntries = finder.HasUnmatchedSequence();
		}
		BookmarkNameCollector collector = new BookmarkNameCollector(document, updateContext, trackIndexEntries);
		numberingVisitor = new NumberingVisitor(document, updateContext, trackIndexEntries, collector.GetBookmarkLevels());
	}

	/// <summary>
	/// In the deferred layout phase this is true whatever the current phase is; otherwise the
	/// current phase must come before PageLayoutUpdate in enum order.
	/// </summary>
	private bool IsIndexUpdateAllowed()
	{
		return isDeferredLayout || updateContext.GetPhase() < UpdatePhase.PageLayoutUpdate;
	}

	/// <summary>
	/// Levels 1 to 9 map to their flag; any other value, such as 0 or 10, maps to None.
	/// </summary>
	private static HeadingLevels ToHeadingLevel(int level)
	{
		switch (level)
		{
		case 1:
			return HeadingLevels.Level1;
		case 2:
			return HeadingLevels.Level2;
		case 3:
			return HeadingLevels.Level3;
		case 4:
			return HeadingLevels.Level4;
		case 5:
			return HeadingLevels.Level5;
		case 6:
			return HeadingLevels.Level6;
		case 7:
			return HeadingLevels.Level7;
		case 8:
			return HeadingLevels.Level8;
		case 9:
			return HeadingLevels.Level9;
		default:
			return HeadingLevels.None;
		}
	}

	private sealed partial class BookmarkNameCollector : FieldVisitorBase
	{
		private readonly FieldUpdateContext updateContext;

		private readonly bool includeIndexEntries;

		private ChartFormat bookmarkLevels;

		/// <summary>
		/// The walk runs in the constructor, so GetBookmarkLevels can be read as soon as the object
		/// exists.
		/// </summary>
		internal BookmarkNameCollector(Document document, FieldUpdateContext context, bool indexEntries)
		{
			updateContext = context;
			includeIndexEntries = indexEntries;
			VisitDocument(document);
		}

		protected override void OnVisitField()
		{
			switch (GetCurrentFieldType())
			{
			case FieldType.FieldSequence:
				CollectSequence((FieldSeq)GetCurrentField());
				break;
			case FieldType.FieldIndexEntry:
				if (includeIndexEntries)
				{
					CollectIndexEntry((FieldXE)GetCurrentField());
				}
				break;
			}
		}

		private void CollectSequence(FieldSeq sequenceField)
		{
			// Only sequence fields that name a bookmark and are not excluded from this update
			// contribute.
			if (sequenceField.HasBookmark() && !sequenceField.IsExcludedFromUpdate(updateContext))
			{
				AddBookmark(sequenceField.BookmarkName);
			}
		}

		private void CollectIndexEntry(FieldXE indexEntry)
		{
			// Only numbered index entries whose page-range bookmark name resolves to an existing
			// bookmark contribute.
			if (indexEntry.IsNumberedEntry() && indexEntry.HasPageRangeBookmarkName && indexEntry.GetPageRangeBookmark() != null)
			{
				AddBookmark(indexEntry.PageRangeBookmarkName);
			}
		}

		internal ChartFormat GetBookmarkLevels()
		{
			return bookmarkLevels;
		}
	}

	private sealed class SequenceNameFinder : FieldVisitorBase
	{
		private readonly FieldUpdateContext updateContext;

		/// <summary>
		/// Set once any qualifying index field is seen, and never cleared.
		/// </summary>
		private bool found;

		internal SequenceNameFinder(Document document, FieldUpdateContext context)
		{
			updateContext = context;
			VisitDocument(document);
		}

		protected override void OnVisitField()
		{
			if (GetCurrentFieldType() == FieldType.FieldIndex)
			{
				FieldIndex fieldIndex = (FieldIndex)GetCurrentField();
				if (fieldIndex.HasSequenceName && !fieldIndex.IsExcludedFromUpdate(updateContext))
				{
					found = true;
				}
			}
		}

		internal bool HasUnmatchedSequence()
		{
			return found;
		}
	}

	private sealed class SequenceFieldLocator : IRecordFilter
	{
		private sealed class MatchingSequenceFinder : FieldVisitorBase
		{
			private readonly string sequenceIdentifier;

			private readonly PageLayout page;

			private FieldSeq match;

			internal MatchingSequenceFinder(string identifier, PageLayout pageLayout)
				: base(new FieldType[1] { FieldType.FieldSequence })
			{
				sequenceIdentifier = identifier;
				page = pageLayout;
			}

			internal FieldSeq FindMatch(NodeRange range)
			{
				VisitRange(range);
				return match;
			}

			/// <summary>
			/// Only sequence fields are visited. A field matches when its identifier equals
			/// sequenceIdentifier exactly (case-sensitive) and its start node, looked up in the
			/// layout document's field-node map, lies on the given page. A later match in the range
			/// overwrites an earlier one, so FindMatch returns the last one.
			/// </summary>
			protected override void OnVisitField()
			{
				FieldSeq fieldSeq = (FieldSeq)GetCurrentField();
				if (fieldSeq.SequenceIdentifier != sequenceIdentifier)
				{
					return;
				}
				FormFieldNode node = (FormFieldNode)page.GetLayoutDocument().GetFieldNodeMap()[fieldSeq.Start];
				if (node != null && node.GetPage() == page)
				{
					match = fieldSeq;
				}
			}
		}

		private FieldSeq foundField;

		private readonly string sequenceIdentifier;

		internal FieldSeq GetFoundSequence()
		{
			return foundField;
		}

		internal SequenceFieldLocator(string identifier)
		{
			sequenceIdentifier = identifier;
		}

		/// <summary>
		/// Each call builds a fresh finder, so no match carries over between ranges. foundField is
		/// overwritten every time, and the return value reports whether this range held a match.
		/// </summary>
		public bool Accept(NodeRange range, PageLayout page)
		{
			SequenceFieldLocator.MatchingSequenceFinder finder = new SequenceFieldLocator.MatchingSequenceFinder(sequenceIdentifier, page);
			foundField = finder.FindMatch(range);
			return foundField != null;
		}
	}

	private sealed partial class NumberingVisitor : FieldVisitorBase
	{
		private readonly FieldUpdateContext updateContext;

		private readonly bool trackIndexEntries;

		private readonly ArrayList sequenceFields;

		private readonly ChartFormat bookmarkLevels;

		private readonly Hashtable indexEntryPositions;

		private ChartFormat trackers;

		private string sequenceName;

		private readonly Hashtable sequenceNumbers = new Hashtable();

		/// <summary>
		/// indexEntryPositions exists only when index entries are tracked, and sequenceFields only
		/// when they are tracked or bookmark levels were supplied. The document is walked before
		/// the constructor returns.
		/// </summary>
		internal NumberingVisitor(Document document, FieldUpdateContext context, bool indexEntries, ChartFormat levels)
		{
			updateContext = context;
			trackIndexEntries = indexEntries;
			bookmarkLevels = levels;
			indexEntryPositions = (indexEntries ? new Hashtable() : null);
			sequenceFields = ((indexEntries || levels != null) ? new ArrayList() : null);
			CollectNumbers(document);
		}

		private void CollectNumbers(Document document)
		{
			// trackers exists only for the walk and is set back to null afterwards, so
			// OnParagraphStart works only when called from inside VisitDocument.
			trackers = new ChartFormat(false);
			VisitDocument(document);
			trackers = null;
		}

		protected override void OnVisitField()
		{
			switch (GetCurrentFieldType())
			{
			case FieldType.FieldSequence:
				RegisterSequence((FieldSeq)GetCurrentField());
				break;
			case FieldType.FieldIndexEntry:
				if (trackIndexEntries)
				{
					RegisterIndexEntry((FieldXE)GetCurrentField());
				}
				break;
			}
		}

		private void RegisterIndexEntry(FieldXE indexEntry)
		{
			if (indexEntry.IsNumberedEntry())
			{
				// The value stored under the entry's Start is the index of the last sequence field
				// recorded so far, or -1 if there is none yet. GetIndexEntryNumber later searches
				// backwards from that index.
				indexEntryPositions[indexEntry.Start] = GetLastSequenceIndex();
			}
		}

		public override VisitorAction VisitBookmarkStart(BookmarkStart bookmarkStart)
		{
			OnBookmarkStart(bookmarkStart);
			return VisitorAction.Continue;
		}

		public override VisitorAction VisitBookmarkEnd(BookmarkEnd bookmarkEnd)
		{
			OnBookmarkEnd(bookmarkEnd);
			return VisitorAction.Continue;
		}

		public override VisitorAction VisitParagraphStart(Paragraph paragraph)
		{
			OnParagraphStart(paragraph);
			return VisitorAction.Continue;
		}

		private void OnParagraphStart(Paragraph paragraph)
		{
			// Every active tracker folds the paragraph's heading level into its seen-headings
			// mask.
			foreach (ListLevelTracker item in trackers.GetValues())
			{
				item.AddParagraph(paragraph);
			}
		}

		/// <summary>
		/// Excluded fields get null. Fields not tied to layout are numbered directly, and
		/// layout-dependent fields take the number of a preceding field.
		/// </summary>
		internal FieldResult GetSequenceResult(FieldSeq sequenceField)
		{
			if (sequenceField.IsExcludedFromUpdate(updateContext))
			{
				return null;
			}
			if (!sequenceField.IsLayoutDependent())
			{
				return GetNumberedResult(sequenceField);
			}
			return GetLayoutResult(sequenceField);
		}

		private FieldResult GetNumberedResult(FieldSeq sequenceField)
		{
			int result;
			// A bookmarked field takes its number from the bookmark lookup; otherwise its Start is
			// looked up in sequenceNumbers, which gives -1 when absent.
			if (sequenceField.HasBookmark())
			{
				SequenceMatch match = FindBookmarkSequence(bookmarkLevels, sequenceField.BookmarkName, sequenceField.SequenceIdentifier);
				result = match.GetNumber();
			}
			else
			{
				result = LookupIndex(sequenceNumbers, sequenceField.Start);
			}
			return CreateResult(result);
		}

		private FieldResult GetLayoutResult(FieldSeq sequenceField)
		{
			SequenceFieldLocator locator = new SequenceFieldLocator(sequenceField.SequenceIdentifier);
			// The locator checks ranges that precede the field's Start. If none holds a
			// same-identifier field on the same page, the result is 0; otherwise that field's own
			// numbered result is used.
			sequenceField.GetUpdateContext().GetLayoutCollector().FindPreceding(sequenceField.Start, locator);
			FieldResult result;
			if (locator.GetFoundSequence() == null)
			{
				result = new NumberedResult(0);
			}
			else
			{
				FieldSeq precedingField = locator.GetFoundSequence();
				result = GetNumberedResult(precedingField);
			}
			return result;
		}

		internal FieldResult GetIndexEntryResult(FieldXE indexEntry)
		{
			if (!indexEntry.IsNumberedEntry())
			{
				return null;
			}
			// An existing page-range bookmark decides the result, using the current sequenceName.
			// Otherwise the number comes from the sequence field recorded before the entry.
			if (indexEntry.HasPageRangeBookmarkName && indexEntry.GetPageRangeBookmark() != null)
			{
				return FindBookmarkSequence(bookmarkLevels, indexEntry.PageRangeBookmarkName, sequenceName);
			}
			int xESeqIndex = GetIndexEntryNumber(indexEntryPositions, indexEntry.Start, sequenceName);
			return CreateResult(xESeqIndex);
		}

		/// <summary>
		/// Scans sequenceFields backwards from startIndex for the first identifier that matches
		/// ignoring case, and returns that field's stored number. For example, with fields A, B, a
		/// and startIndex 2, identifier "A" matches at index 2. With startIndex -1, or with no
		/// match, the result is 0.
		/// </summary>
		private int FindPrecedingNumber(int startIndex, string identifier)
		{
			int num = startIndex;
			FieldSeq fieldSeq;
			while (true)
			{
				if (num < 0)
				{
					return 0;
				}
				fieldSeq = (FieldSeq)sequenceFields[num];
				if (CharacterClassifier.EqualsIgnoreCase(fieldSeq.SequenceIdentifier, identifier))
				{
					break;
				}
				num--;
			}
			return LookupIndex(sequenceNumbers, fieldSeq.Start);
		}

		private int GetIndexEntryNumber(IDictionary positions, object key, string identifier)
		{
			// An entry missing from positions gives -1, which makes FindPrecedingNumber return 0.
			int num = LookupIndex(positions, key);
			return FindPrecedingNumber(num, identifier);
		}

		private int LookupIndex(IDictionary table, object key)
		{
			// The Hashtable indexer returns null for a missing key, which becomes -1. Values that
			// are present must be boxed ints, or the cast throws.
			object obj = table[key];
			if (obj == null)
			{
				return -1;
			}
			return (int)obj;
		}

		private FieldResult CreateResult(int number)
		{
			return new NumberedResult(number);
		}

		internal void SetSequenceName(string name)
		{
			sequenceName = name;
		}

		private int GetLastSequenceIndex()
		{
			// Returns -1 when no sequence field has been recorded.
			return sequenceFields.Count - 1;
		}

		/// <summary>
		/// Holds the running number for one sequence and the heading levels seen since that
		/// sequence last advanced.
		/// </summary>
		private sealed class ListLevelTracker
		{
			private HeadingLevels seenHeadings;

			private int currentNumber;

			internal void StartSequence(FieldSeq sequenceField)
			{
				// The number is computed from the old mask before the mask is cleared, so headings
				// seen since the previous field can trigger a reset.
				currentNumber = ComputeNumber(sequenceField);
				seenHeadings = HeadingLevels.None;
			}

			private int ComputeNumber(FieldSeq sequenceField)
			{
				// An explicit reset number wins over every other rule.
				int num = sequenceField.GetResetNumber();
				if (num != -1)
				{
					return num;
				}
				int num2 = sequenceField.GetResetHeadingLevel();
				if (num2 != -1 && seenHeadings != HeadingLevels.None)
				{
					HeadingLevels level = SequenceNumberer.ToHeadingLevel(num2);
					if (level != HeadingLevels.None)
					{
						// For a single-bit flag, (level - 1) | level sets that bit and every lower
						// bit; for example, a flag of 4 gives 3 | 4 = 7. So a heading at the reset
						// level, or at any level with a lower flag bit, restarts the count at 1.
						HeadingLevels levelAndAbove = (HeadingLevels)((int)level - 1 | (int)level);
						if ((seenHeadings & levelAndAbove) != HeadingLevels.None)
						{
							return 1;
						}
					}
				}
				// Without a reset, the number advances by one unless the field repeats the
				// previous number; for example, 4 becomes 5, or stays 4 when repeating.
				if (!sequenceField.IsRepeatPrevious())
				{
					return currentNumber + 1;
				}
				return currentNumber;
			}

			internal void AddParagraph(Paragraph paragraph)
			{
				// An outline level outside 1 to 9 adds None, which leaves the mask unchanged.
				seenHeadings |= SequenceNumberer.ToHeadingLevel(paragraph.GetEffectiveFormat().GetOutlineLevel());
			}

			internal int GetCurrentNumber()
			{
				return currentNumber;
			}
		}
	}
}
