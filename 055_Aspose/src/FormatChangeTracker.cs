/*
 * Compares the formatting of matched original and revised nodes (paragraphs, runs, sections, rows,
 * cells and styles). Where they differ, it attaches a PropertyChange to the original's properties,
 * holding the revised values plus the author and time from the target document's revision id
 * source. Each Compare method first builds a comparable property set for each side, then compares
 * them with EqualsExcept, ignoring fixed key lists. It then records the change itself, or for runs
 * returns the merged properties to the caller. Style and list indices of the revised side are
 * translated through ComparisonOptions before comparing.
 */
using System;
using Aspose.Words;
using Aspose.Words.Tables;

internal sealed class FormatChangeTracker
{
	/// <summary>
	/// Keys ignored by paragraph, run, section and style comparisons.
	/// </summary>
	private static readonly int[] IgnoredKeys = new int[] { 30, 40, 1580, 2250, 10010 };

	/// <summary>
	/// Keys ignored when comparing rows and also cells.
	/// </summary>
	private static readonly int[] IgnoredRowKeys = new int[] { 3900, 3999, 4400, 5100, 5101, 5102, 5103, 5106, 5107, 5104, 4251, 5105, 5110 };

	/// <summary>
	/// Static-only class; it cannot be instantiated.
	/// </summary>
	private FormatChangeTracker()
	{
	}

	internal static void CompareParagraphs(Paragraph original, Paragraph revised, ComparisonOptions options)
	{
		// Only the original side includes existing format-revision attributes.
		ParagraphBuilder originalProperties = original.GetParagraphAttributes(ParagraphPropertyId.Direct | ParagraphPropertyId.FormatRevision | ParagraphPropertyId.Defaults);
		originalProperties.SetStyleIndex(originalProperties.GetStyleIndex());
		ParagraphBuilder revisedProperties = revised.GetParagraphAttributes(ParagraphPropertyId.Direct | ParagraphPropertyId.Defaults);
		revisedProperties.SetStyleIndex(options.MapStyleIndex(revisedProperties.GetStyleIndex()));
		// A list id of 0 is left as is. Only nonzero ids are mapped.
		if (revisedProperties.GetListId() != 0)
		{
			revisedProperties.SetListId(options.MapListId(revisedProperties.GetListId()));
		}
		if (!originalProperties.EqualsExcept(revisedProperties, IgnoredKeys))
		{
			// The paragraph change goes on the original paragraph's format properties, and the run
			// change goes on its paragraph-mark run properties.
			TrackDifference(original.GetFormatProperties(), revised.GetFormatProperties(), originalProperties, revisedProperties, options);
		}

		RunProperties originalRunProperties = original.GetRunAttributes(RunPropertyId.Direct | RunPropertyId.FormatRevision | RunPropertyId.Style);
		originalRunProperties.SetStyleIndex(originalRunProperties.GetStyleIndex());
		RunProperties revisedRunProperties = revised.GetRunAttributes(RunPropertyId.Direct | RunPropertyId.Style);
		revisedRunProperties.SetStyleIndex(options.MapStyleIndex(revisedRunProperties.GetStyleIndex()));
		if (!originalRunProperties.EqualsExcept(revisedRunProperties, IgnoredKeys))
		{
			TrackDifference(original.GetMarkRunProperties(), revised.GetMarkRunProperties(), originalRunProperties, revisedRunProperties, options);
		}
	}

	internal static void CompareSections(Section original, Section revised, ComparisonOptions options)
	{
		ConfigurationSource originalProperties = new ConfigurationSource();
		original.GetSectionProperties().CopyTo(originalProperties, true);
		ConfigurationSource revisedProperties = new ConfigurationSource();
		revised.GetSectionProperties().CopyTo(revisedProperties, true);
		if (!originalProperties.EqualsExcept(revisedProperties, IgnoredKeys))
		{
			TrackDifference(original.GetSectionProperties(), revised.GetSectionProperties(), originalProperties, revisedProperties, options);
		}
	}

	internal static void CompareRows(Row original, Row revised, ComparisonOptions options)
	{
		// Both rows must belong to a table, since ParentTable is dereferenced without a null
		// check.
		RowProperties originalProperties = new RowProperties();
		// Effective row properties are the table style's row properties overlaid with the row's
		// own; when the table has no table style, only the row's direct properties are compared.
		TableStyle originalStyle = original.ParentTable.Style as TableStyle;
		if (originalStyle != null)
		{
			RowProperties styleProperties = originalStyle.GetRowProperties();
			styleProperties.CopyTo(originalProperties, true);
		}
		original.GetRowProperties().ApplyTo(originalProperties);
		originalProperties.Remove(5100);

		RowProperties revisedProperties = new RowProperties();
		TableStyle revisedStyle = revised.ParentTable.Style as TableStyle;
		if (revisedStyle != null)
		{
			RowProperties styleProperties = revisedStyle.GetRowProperties();
			styleProperties.CopyTo(revisedProperties, true);
		}
		revised.GetRowProperties().ApplyTo(revisedProperties);
		revisedProperties.Remove(5100);

		// When the rows differ, key 4400 goes through CopyValue between the two sets, and then the
		// revised set becomes the row change.
		if (!originalProperties.EqualsExcept(revisedProperties, IgnoredRowKeys))
		{
			revisedProperties.CopyValue(originalProperties, 4400);
			original.GetRowProperties().SetFormatChange(CreateChange(revisedProperties, options));
		}
	}

	internal static void CompareCells(Cell original, Cell revised, ComparisonOptions options)
	{
		// Compares the cells' own properties with no style overlay, and records a deep clone so
		// later edits to the revised cell do not change the recorded values.
		if (!original.GetCellProperties().EqualsExcept(revised.GetCellProperties(), IgnoredRowKeys))
		{
			CellProperties revisedProperties = (CellProperties)revised.GetCellProperties().DeepClone();
			original.GetCellProperties().SetFormatChange(CreateChange(revisedProperties, options));
		}
	}

	internal static void CompareStyles(Style original, Style revised, ComparisonOptions options)
	{
		// Table styles and the default paragraph font style are never compared.
		if (original.Type == StyleType.Table)
		{
			return;
		}
		if (original.StyleIdentifier == StyleIdentifier.DefaultParagraphFont)
		{
			return;
		}

		RunProperties originalRunProperties = original.GetRunAttributes(RunPropertyId.Direct | RunPropertyId.FormatRevision | RunPropertyId.Style);
		originalRunProperties.Remove(50);
		RunProperties revisedRunProperties = revised.GetRunAttributes(RunPropertyId.Direct | RunPropertyId.Style);
		revisedRunProperties.Remove(50);
		if (!originalRunProperties.EqualsExcept(revisedRunProperties, IgnoredKeys))
		{
			TrackDifference(original.GetRunProperties(), revised.GetRunProperties(), originalRunProperties, revisedRunProperties, options);
		}

		// Character styles carry only run formatting, so paragraph properties are compared only
		// for other style types.
		if (original.Type != StyleType.Character)
		{
			ParagraphBuilder originalProperties = original.GetParagraphAttributes(ParagraphPropertyId.Direct | ParagraphPropertyId.FormatRevision | ParagraphPropertyId.Defaults);
			originalProperties.Remove(1000);
			ParagraphBuilder revisedProperties = revised.GetParagraphAttributes(ParagraphPropertyId.Direct | ParagraphPropertyId.Defaults);
			revisedProperties.Remove(1000);
			if (!originalProperties.EqualsExcept(revisedProperties, IgnoredKeys))
			{
				TrackDifference(original.GetParagraphProperties(), revised.GetParagraphProperties(), originalProperties, revisedProperties, options);
			}
		}
	}

	internal static RunProperties CompareRuns(Run original, Run revised, ComparisonOptions options)
	{
		RunProperties originalProperties = original.GetRunAttributes(RunPropertyId.Direct | RunPropertyId.FormatRevision | RunPropertyId.Style);
		originalProperties.SetStyleIndex(originalProperties.GetStyleIndex());
		RunProperties revisedProperties = revised.GetRunAttributes(RunPropertyId.Direct | RunPropertyId.Style);
		revisedProperties.SetStyleIndex(options.MapStyleIndex(revisedProperties.GetStyleIndex()));
		if (!originalProperties.EqualsExcept(revisedProperties, IgnoredKeys))
		{
			// Returns null when the runs match. Otherwise it returns the revised set with the
			// original's missing keys filled in. The caller is responsible for attaching it, for
			// example through TrackPropertyChange.
			revisedProperties.MergeMissing(originalProperties);
			return revisedProperties;
		}
		return null;
	}

	internal static void TrackPropertyChange(PropertyCollection target, PropertyCollection oldProperties, ComparisonOptions options)
	{
		target.SetFormatChange(CreateChange(oldProperties, options));
	}

	private static void TrackDifference(PropertyCollection target, PropertyCollection revisedDirect, PropertyCollection original, PropertyCollection revised, ComparisonOptions options)
	{
		// Keys the revised set lacks are filled from the original, so the recorded change is a
		// full set.
		revised.MergeMissing(original);
		// If key 1000 or 50 is present, the recorded change is a deep clone of the revised node's
		// direct properties with the compared values applied on top. Otherwise the merged set is
		// recorded as is.
		if (!revised.ContainsKey(1000) && !revised.ContainsKey(50))
		{
			target.SetFormatChange(CreateChange(revised, options));
			return;
		}
		PropertyCollection combined = (PropertyCollection)revisedDirect.DeepClone();
		revised.ApplyTo(combined);
		target.SetFormatChange(CreateChange(combined, options));
	}

	private static PropertyChange CreateChange(PropertyCollection properties, ComparisonOptions options)
	{
		// The author and time always come from the target document, not from either compared node.
		RevisionIdSource source = options.GetTargetDocument().GetRevisionIdSource();
		return new PropertyChange(properties, source.GetAuthor(), source.GetDateTime());
	}
}
