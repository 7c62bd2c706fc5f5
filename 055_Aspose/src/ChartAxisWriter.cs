/// <summary>
/// Serializes a ChartAxis as one chart XML element chosen by its axis type: c:catAx, c:dateAx,
/// c:serAx or c:valAx. WriteAxis dispatches to an element writer. Each writer opens its element,
/// calls WriteCommonElements for the shared children in a fixed order, adds its type-specific
/// children, writes the axis format and closes the element. Several optional values are omitted
/// when they are zero, NaN or never set directly.
/// </summary>
internal sealed class ChartAxisWriter
{
	/// <summary>
	/// Private constructor; every member is static.
	/// </summary>
	private ChartAxisWriter()
	{
	}
	internal static void WriteAxis(Aspose.Words.Drawing.Charts.ChartAxis axis, ChartWriteContext context)
	{
		// Any axis type other than the four handled throws ArgumentException before anything is
		// written.
		switch (axis.GetAxisType())
		{
		default:
			throw new System.ArgumentException("Unexpected axis type.");
		case AxisPosition.VALUE:
			ChartAxisWriter.WriteCategoryAxis(axis, context);
			return;
		case AxisPosition.DATE_TIME:
			ChartAxisWriter.WriteDateAxis(axis, context);
			return;
		case AxisPosition.SERIES:
			ChartAxisWriter.WriteSeriesAxis(axis, context);
			return;
		case AxisPosition.CATEGORY:
			ChartAxisWriter.WriteValueAxis(axis, context);
			return;
		}
	}
	private static void WriteCategoryAxis(Aspose.Words.Drawing.Charts.ChartAxis axis, ChartWriteContext context)
	{
		XmlElementWriter writer = context.GetWriter();
		writer.WriteStartElement("c:catAx");
		ChartAxisWriter.WriteCommonElements(axis, context);
		ChartXmlHelpers.WriteBoolElement("c:auto", axis.GetAuto(), writer);
		// CENTER is not written; any other alignment is emitted.
		if (axis.GetLabelAlignment() != LabelAlignment.CENTER)
		{
			writer.WriteElement("c:lblAlgn", new object[]
			{
				"val",
				ChartEnumConverter.LabelAlignmentToString(axis.GetLabelAlignment())
			});
		}
		// c:lblOffset is written unconditionally, unlike the alignment and skip counts around it.
		writer.WriteElement("c:lblOffset", new object[]
		{
			"val",
			axis.GetLabelOffset()
		});
		// A zero skip count is omitted; any nonzero value is written as is.
		if (axis.GetTickLabelSkip() != 0)
		{
			writer.WriteElement("c:tickLblSkip", new object[]
			{
				"val",
				axis.GetTickLabelSkip()
			});
		}
		if (axis.GetTickMarkSkip() != 0)
		{
			writer.WriteElement("c:tickMarkSkip", new object[]
			{
				"val",
				axis.GetTickMarkSkip()
			});
		}
		ChartXmlHelpers.WriteBoolElement("c:noMultiLvlLbl", axis.GetNoMultiLevelLabels(), writer);
		// The format from IDefaultValueProvider goes last, after all type-specific children.
		ChartWriterUtils.WriteChartFormat("c", ((IDefaultValueProvider)axis).GetDefaultValue(), context);
		writer.WriteEndElement("c:catAx");
	}
	private static void WriteDateAxis(Aspose.Words.Drawing.Charts.ChartAxis axis, ChartWriteContext context)
	{
		XmlElementWriter writer = context.GetWriter();
		writer.WriteStartElement("c:dateAx");
		ChartAxisWriter.WriteCommonElements(axis, context);
		ChartXmlHelpers.WriteBoolElement("c:auto", axis.GetAuto(), writer);
		writer.WriteElement("c:lblOffset", new object[]
		{
			"val",
			axis.GetLabelOffset()
		});
		writer.WriteElement("c:baseTimeUnit", new object[]
		{
			"val",
			ChartEnumConverter.TimeUnitToString(axis.GetBaseTimeUnit())
		});
		// NaN major and minor units are omitted, while the time-unit elements around them are
		// always written.
		if (!double.IsNaN(axis.GetMajorUnit()))
		{
			writer.WriteElement("c:majorUnit", new object[]
			{
				"val",
				NumberParser.FormatDouble(axis.GetMajorUnit())
			});
		}
		writer.WriteElement("c:majorTimeUnit", new object[]
		{
			"val",
			ChartEnumConverter.TimeUnitToString(axis.GetMajorTimeUnit())
		});
		if (!double.IsNaN(axis.GetMinorUnit()))
		{
			writer.WriteElement("c:minorUnit", new object[]
			{
				"val",
				NumberParser.FormatDouble(axis.GetMinorUnit())
			});
		}
		writer.WriteElement("c:minorTimeUnit", new object[]
		{
			"val",
			ChartEnumConverter.TimeUnitToString(axis.GetMinorTimeUnit())
		});
		ChartWriterUtils.WriteChartFormat("c", ((IDefaultValueProvider)axis).GetDefaultValue(), context);
		writer.WriteEndElement("c:dateAx");
	}
	private static void WriteSeriesAxis(Aspose.Words.Drawing.Charts.ChartAxis axis, ChartWriteContext context)
	{
		XmlElementWriter writer = context.GetWriter();
		writer.WriteStartElement("c:serAx");
		ChartAxisWriter.WriteCommonElements(axis, context);
		// Series axes add only the two skip counts after the common elements.
		if (axis.GetTickLabelSkip() != 0)
		{
			writer.WriteElement("c:tickLblSkip", new object[]
			{
				"val",
				axis.GetTickLabelSkip()
			});
		}
		if (axis.GetTickMarkSkip() != 0)
		{
			writer.WriteElement("c:tickMarkSkip", new object[]
			{
				"val",
				axis.GetTickMarkSkip()
			});
		}
		ChartWriterUtils.WriteChartFormat("c", ((IDefaultValueProvider)axis).GetDefaultValue(), context);
		writer.WriteEndElement("c:serAx");
	}
	private static void WriteValueAxis(Aspose.Words.Drawing.Charts.ChartAxis axis, ChartWriteContext context)
	{
		XmlElementWriter writer = context.GetWriter();
		writer.WriteStartElement("c:valAx");
		ChartAxisWriter.WriteCommonElements(axis, context);
		// c:crossBetween is always written here, ahead of the units.
		writer.WriteElement("c:crossBetween", new object[]
		{
			"val",
			ChartEnumConverter.CrossBetweenToString(axis.GetCrossBetween())
		});
		// NaN units are left out, as in WriteDateAxis.
		if (!double.IsNaN(axis.GetMajorUnit()))
		{
			writer.WriteElement("c:majorUnit", new object[]
			{
				"val",
				NumberParser.FormatDouble(axis.GetMajorUnit())
			});
		}
		if (!double.IsNaN(axis.GetMinorUnit()))
		{
			writer.WriteElement("c:minorUnit", new object[]
			{
				"val",
				NumberParser.FormatDouble(axis.GetMinorUnit())
			});
		}
		ChartWriterUtils.WriteChartFormat("c", ((IDefaultValueProvider)axis).GetDefaultValue(), context);
		writer.WriteEndElement("c:valAx");
	}
	private static void WriteCommonElements(Aspose.Words.Drawing.Charts.ChartAxis axis, ChartWriteContext context)
	{
		XmlElementWriter writer = context.GetWriter();
		// Children follow a fixed sequence, so moving any write changes the element order in the
		// output.
		writer.WriteElement("c:axId", new object[]
		{
			"val",
			axis.GetAxisId()
		});
		ChartXmlHelpers.WriteScaling(axis.GetScaling(), context);
		ChartXmlHelpers.WriteBoolElement("c:delete", axis.GetDeleted(), writer);
		writer.WriteElement("c:axPos", new object[]
		{
			"val",
			ChartEnumConverter.AxisPositionToString(axis.GetPosition())
		});
		ChartXmlHelpers.WriteGridlines("c:majorGridlines", axis.GetMajorGridlines(), context, true);
		ChartXmlHelpers.WriteGridlines("c:minorGridlines", axis.GetMinorGridlines(), context, true);
		// The title object is followed by its text object. Both are written after the gridlines,
		// and IsOverlay always returns false for an axis.
		ChartXmlHelpers.WriteTitle(axis.GetTitle2(), context, ((ITitleProvider)axis).IsOverlay());
		ChartXmlHelpers.WriteTitleText(axis.GetTitleTextObject(), writer);
		// The value axis number format comes after the title and before the tick marks, following
		// the schema order.
		if (axis.GetAxisType() == AxisPosition.CATEGORY)
		{
			ChartXmlHelpers.WriteNumberFormat(axis.GetNumberFormat(), context);
		}
		// Tick marks and tick-label position use GetDirectValue, so only values present directly
		// in the bag are written; a null result skips the element.
		object majorTickMark = axis.GetProperties().GetDirectValue(ChartAxisProperty.MAJOR_TICK_MARK);
		if (majorTickMark != null)
		{
			writer.WriteElement("c:majorTickMark", new object[]
			{
				"val",
				ChartEnumConverter.TickMarkToString((TickMarkType)majorTickMark)
			});
		}
		object minorTickMark = axis.GetProperties().GetDirectValue(ChartAxisProperty.MINOR_TICK_MARK);
		if (minorTickMark != null)
		{
			writer.WriteElement("c:minorTickMark", new object[]
			{
				"val",
				ChartEnumConverter.TickMarkToString((TickMarkType)minorTickMark)
			});
		}
		object tickLabelPosition = axis.GetProperties().GetDirectValue(ChartAxisProperty.TICK_LABEL_POSITION);
		if (tickLabelPosition != null)
		{
			writer.WriteElement("c:tickLblPos", new object[]
			{
				"val",
				ChartEnumConverter.TickLabelPositionToString((TickLabelPosition)tickLabelPosition)
			});
		}
		// Shape properties come before text properties, and both come before the crossing data.
		ChartXmlHelpers.WriteShapeProperties(axis.GetAxisLine(), context);
		ChartXmlHelpers.WriteTextProperties(axis.GetTextProperties(), context);
		writer.WriteElement("c:crossAx", new object[]
		{
			"val",
			axis.GetCrossAxisId()
		});
		// An explicit numeric crossing point takes precedence: c:crossesAt is written and the
		// method returns, so c:crosses appears only when CrossesAt is NaN.
		if (!double.IsNaN(axis.GetCrossesAt()))
		{
			writer.WriteElement("c:crossesAt", new object[]
			{
				"val",
				axis.GetCrossesAt()
			});
			return;
		}
		writer.WriteElement("c:crosses", new object[]
		{
			"val",
			ChartEnumConverter.CrossesToString(axis.GetCrossing())
		});
	}
}
