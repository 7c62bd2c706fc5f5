/*
 * Models one chart axis. Almost every setting lives in a PropertyBag keyed by ChartAxisProperty
 * and is read and written through typed getter/setter pairs that cast the stored object. Plain
 * fields hold layout state: bounds, the render context, dirty/hidden/mirrored flags and a lazily
 * computed default font size. Layout code sets the owner and layout context before calling
 * HasRoomFor, GetCrossingAxis or GetDefaultFontSize, which read those fields. The crossing axis is
 * found by id through the owner and drives IsBetweenTicks, IsLabelOutside and
 * GetEffectivePosition. DeepCopy gives the copy its own property bag, axis cache and format.
 */
using System;
using System.Drawing;
namespace Aspose.Words.Drawing.Charts
{
	/// <summary>
	/// Represents a single axis in a chart.
	/// </summary>
	public class ChartAxis : ITitleProvider, IDefaultValueProvider
	{
		/// <summary>
		/// Format exposed through IDefaultValueProvider; DeepCopy clones it, and the writer emits
		/// it last in each axis element.
		/// </summary>
		private ChartFormat chartFormat;
		private readonly ChartContext chartContext;
		/// <summary>
		/// Cached result of looking up CrossAxisId through the owner. It stays null until
		/// GetCrossingAxis first runs or SetCrossingAxis sets it; changing CrossAxisId later does
		/// not reset it.
		/// </summary>
		private ChartAxis crossingAxis;
		/// <summary>
		/// Kind of axis, fixed at construction. ChartAxisWriter switches on it to choose the XML
		/// element, and IsBetweenTicks checks it for category and date axes.
		/// </summary>
		private readonly AxisPosition axisType;
		/// <summary>
		/// Created on the first GetAxisCache call; DeepCopy nulls it on the copy before copying
		/// into a fresh one.
		/// </summary>
		private AxisCache axisCache;
		private AxisOwner axisOwner;
		/// <summary>
		/// Layout rectangle; HasRoomFor compares its height for vertical axes and its width
		/// otherwise.
		/// </summary>
		private RectangleF bounds;
		private ChartRenderContext layoutContext;
		private bool isLayoutDirty;
		private bool isTitleFixed;
		private bool isHidden;
		private bool isMirrored;
		private ChartTitle title;
		/// <summary>
		/// NaN marks "not yet computed". GetDefaultFontSize fills it once from the text properties
		/// and layout context, and it is not recomputed afterwards.
		/// </summary>
		private float defaultFontSize = float.NaN;
		private string rangeErrorMessage = "{0} value cannot be less than {1} or greater than {2}.";
		private string notSupportedMessage = "{0} is not supported by this type of axis, value will not be set.";
		/// <summary>
		/// Backing store for the axis settings; getters cast GetValue's result straight to the
		/// typed value.
		/// </summary>
		private PropertyBag properties = new PropertyBag();
		/// <summary>
		/// Initializes a new instance of the <see cref="T:Aspose.Words.Drawing.Charts.ChartAxis" /> class.
		/// </summary>
		internal ChartAxis(AxisPosition type, ChartContext context)
		{
			this.axisType = type;
			this.chartContext = context;
		}
		internal AxisPosition GetAxisType()
		{
			return this.axisType;
		}
		internal AxisCrossType GetCrossing()
		{
			return (AxisCrossType)this.GetProperties().GetValue(ChartAxisProperty.CROSSES_AT);
		}
		internal void SetCrossing(AxisCrossType value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.CROSSES_AT, value);
		}
		internal double GetCrossesAt()
		{
			return (double)this.GetProperties().GetValue(ChartAxisProperty.CROSSES_AT_VALUE);
		}
		internal void SetCrossesAt(double value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.CROSSES_AT_VALUE, value);
		}
		internal bool IsOrientationNormal()
		{
			// Only DEFAULT counts as normal; SetOrientationNormal(false) writes REVERSE.
			return this.GetScaling().GetOrientation() == AxisOrientation.DEFAULT;
		}
		internal void SetOrientationNormal(bool value)
		{
			this.GetScaling().SetOrientation(value ? AxisOrientation.DEFAULT : AxisOrientation.REVERSE);
		}
		internal TickMarkType GetMajorTickMark()
		{
			return (TickMarkType)this.GetProperties().GetValue(ChartAxisProperty.MAJOR_TICK_MARK);
		}
		internal void SetMajorTickMark(TickMarkType value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.MAJOR_TICK_MARK, value);
		}
		internal TickMarkType GetMinorTickMark()
		{
			return (TickMarkType)this.GetProperties().GetValue(ChartAxisProperty.MINOR_TICK_MARK);
		}
		internal void SetMinorTickMark(TickMarkType value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.MINOR_TICK_MARK, value);
		}
		internal TickLabelPosition GetTickLabelPosition()
		{
			return (TickLabelPosition)this.GetProperties().GetValue(ChartAxisProperty.TICK_LABEL_POSITION);
		}
		internal void SetTickLabelPosition(TickLabelPosition value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.TICK_LABEL_POSITION, value);
		}
		internal double GetMajorUnit()
		{
			return (double)this.GetProperties().GetValue(ChartAxisProperty.MAJOR_UNIT);
		}
		internal void SetMajorUnit(double value)
		{
			// Zero and negatives throw, e.g. 0.0 or -1. NaN passes because every comparison with
			// NaN is false, and the writer treats a NaN unit as absent and skips c:majorUnit.
			if (value <= 0.0)
			{
				throw new ArgumentOutOfRangeException("value", "Valid range of MajorUnit is greater then zero.");
			}
			this.GetProperties().SetValue(ChartAxisProperty.MAJOR_UNIT, value);
		}
		internal TimeUnit GetMajorTimeUnit()
		{
			return (TimeUnit)this.GetProperties().GetValue(ChartAxisProperty.MAJOR_TIME_UNIT);
		}
		internal void SetMajorTimeUnit(TimeUnit value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.MAJOR_TIME_UNIT, value);
		}
		internal double GetMinorUnit()
		{
			return (double)this.GetProperties().GetValue(ChartAxisProperty.MINOR_UNIT);
		}
		internal void SetMinorUnit(double value)
		{
			// Same rule as SetMajorUnit: zero or a negative value throws, while NaN is stored.
			if (value <= 0.0)
			{
				throw new ArgumentOutOfRangeException("value", "Valid range of MinorUnit is greater then zero.");
			}
			this.GetProperties().SetValue(ChartAxisProperty.MINOR_UNIT, value);
		}
		internal TimeUnit GetMinorTimeUnit()
		{
			return (TimeUnit)this.GetProperties().GetValue(ChartAxisProperty.MINOR_TIME_UNIT);
		}
		internal void SetMinorTimeUnit(TimeUnit value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.MINOR_TIME_UNIT, value);
		}
		internal TimeUnit GetBaseTimeUnit()
		{
			return (TimeUnit)this.GetProperties().GetValue(ChartAxisProperty.BASE_TIME_UNIT);
		}
		internal void SetBaseTimeUnit(TimeUnit value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.BASE_TIME_UNIT, value);
		}
		internal string GetTitleText()
		{
			// Returns an empty string rather than null when no title text object is stored.
			if (this.GetTitleTextObject() != null)
			{
				return this.GetTitleTextObject().GetText();
			}
			return string.Empty;
		}
		internal void SetTitleText(string text)
		{
			// Creates the text object on first use, so setting title text needs no prior
			// SetTitleTextObject call.
			if (this.GetTitleTextObject() == null)
			{
				this.SetTitleTextObject(new FormattedText());
			}
			this.GetTitleTextObject().SetText(text);
		}
		internal PropertyBag GetProperties()
		{
			return this.properties;
		}
		internal LabelAlignment GetLabelAlignment()
		{
			return (LabelAlignment)this.GetProperties().GetValue(ChartAxisProperty.LABEL_ALIGNMENT);
		}
		internal void SetLabelAlignment(LabelAlignment value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.LABEL_ALIGNMENT, value);
		}
		internal int GetLabelOffset()
		{
			return (int)this.GetProperties().GetValue(ChartAxisProperty.LABEL_OFFSET);
		}
		internal void SetLabelOffset(int value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.LABEL_OFFSET, value);
		}
		internal AxisNumberFormat GetNumberFormat()
		{
			// The number format is stored under the DISPLAY_UNIT key; a null value yields null.
			object obj = this.GetProperties().GetValue(ChartAxisProperty.DISPLAY_UNIT);
			if (obj != null)
			{
				return (AxisNumberFormat)obj;
			}
			return null;
		}
		internal void SetNumberFormat(AxisNumberFormat numberFormat)
		{
			if (numberFormat == null)
			{
				this.GetProperties().SetValue(ChartAxisProperty.DISPLAY_UNIT, null);
				return;
			}
			// Links the format back to this axis before storing it; a null argument clears the
			// entry without any linking.
			numberFormat.SetAxis(this);
			this.GetProperties().SetValue(ChartAxisProperty.DISPLAY_UNIT, numberFormat);
		}
		internal bool GetAuto()
		{
			return (bool)this.GetProperties().GetValue(ChartAxisProperty.AUTO);
		}
		internal void SetAuto(bool value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.AUTO, value);
		}
		internal int GetAxisId()
		{
			return (int)this.GetProperties().GetValue(ChartAxisProperty.AXIS_ID);
		}
		internal void SetAxisId(int value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.AXIS_ID, value);
		}
		internal AxisPosition2 GetPosition()
		{
			return (AxisPosition2)this.GetProperties().GetValue(ChartAxisProperty.AXIS_POSITION);
		}
		internal void SetPosition(AxisPosition2 value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.AXIS_POSITION, value);
		}
		internal int GetCrossAxisId()
		{
			return (int)this.GetProperties().GetValue(ChartAxisProperty.CROSS_AXIS);
		}
		internal void SetCrossAxisId(int value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.CROSS_AXIS, value);
		}
		internal CrossBetweenType GetCrossBetween()
		{
			return (CrossBetweenType)this.GetProperties().GetValue(ChartAxisProperty.CROSS_BETWEEN);
		}
		internal void SetCrossBetween(CrossBetweenType value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.CROSS_BETWEEN, value);
		}
		internal bool GetDeleted()
		{
			return (bool)this.GetProperties().GetValue(ChartAxisProperty.HIDE);
		}
		internal void SetDeleted(bool value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.HIDE, value);
		}
		internal AxisLine GetMajorGridlines()
		{
			object obj = this.GetProperties().GetValue(ChartAxisProperty.MAJOR_GRIDLINES);
			if (obj != null)
			{
				return (AxisLine)obj;
			}
			return null;
		}
		internal void SetMajorGridlines(AxisLine gridlines)
		{
			this.GetProperties().SetValue(ChartAxisProperty.MAJOR_GRIDLINES, gridlines);
		}
		internal AxisLine GetMinorGridlines()
		{
			object obj = this.GetProperties().GetValue(ChartAxisProperty.MINOR_GRIDLINES);
			if (obj != null)
			{
				return (AxisLine)obj;
			}
			return null;
		}
		internal void SetMinorGridlines(AxisLine gridlines)
		{
			this.GetProperties().SetValue(ChartAxisProperty.MINOR_GRIDLINES, gridlines);
		}
		internal bool GetNoMultiLevelLabels()
		{
			return (bool)this.GetProperties().GetValue(ChartAxisProperty.NO_MULTI_LEVEL_LABELS);
		}
		internal void SetNoMultiLevelLabels(bool value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.NO_MULTI_LEVEL_LABELS, value);
		}
		internal AxisScaling GetScaling()
		{
			return (AxisScaling)this.GetProperties().GetValue(ChartAxisProperty.SCALING);
		}
		internal AxisLine GetAxisLine()
		{
			return (AxisLine)this.GetProperties().GetValue(ChartAxisProperty.AXIS_LINE);
		}
		internal int GetTickLabelSkip()
		{
			return (int)this.GetProperties().GetValue(ChartAxisProperty.TICK_LABEL_SKIP);
		}
		internal void SetTickLabelSkip(int value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.TICK_LABEL_SKIP, value);
		}
		internal int GetTickMarkSkip()
		{
			return (int)this.GetProperties().GetValue(ChartAxisProperty.TICK_MARK_SKIP);
		}
		internal void SetTickMarkSkip(int value)
		{
			this.GetProperties().SetValue(ChartAxisProperty.TICK_MARK_SKIP, value);
		}
		internal FormattedText GetTitleTextObject()
		{
			object obj = this.GetProperties().GetValue(ChartAxisProperty.TEXT_FONT);
			if (obj != null)
			{
				return (FormattedText)obj;
			}
			return null;
		}
		internal void SetTitleTextObject(FormattedText text)
		{
			this.GetProperties().SetValue(ChartAxisProperty.TEXT_FONT, text);
		}
		internal TextProperties GetTextProperties()
		{
			return (TextProperties)this.GetProperties().GetValue(ChartAxisProperty.CHART_TEXT_FORMAT);
		}
		void ITitleProvider.SetOwner(ChartRenderContext context)
		{
			// Gives an existing title a default "Axis Title" label only when it has none. With no
			// title nothing happens, and the context argument is not used.
			if (this.title != null && this.title.GetLabel() == null)
			{
				this.title.SetLabel(ChartHelper.CreateLabel("Axis Title"));
			}
		}
		ChartTitle ITitleProvider.GetTitle()
		{
			return this.title;
		}
		void ITitleProvider.SetTitle(ChartTitle value)
		{
			this.title = value;
		}
		ChartDisplayMode ITitleProvider.GetOverlayKind()
		{
			// Maps the crossing-adjusted side to the title placement; any value outside the four
			// sides falls back to TOP.
			switch (this.GetEffectivePosition())
			{
			default:
				return ChartDisplayMode.TOP;
			case AxisPosition2.Bottom:
				return ChartDisplayMode.BOTTOM;
			case AxisPosition2.Left:
				return ChartDisplayMode.LEFT;
			case AxisPosition2.Right:
				return ChartDisplayMode.RIGHT;
			case AxisPosition2.Top:
				return ChartDisplayMode.TOP;
			}
		}
		bool ITitleProvider.IsOverlay()
		{
			return false;
		}
		void ITitleProvider.SetOverlay(bool value)
		{
		}
		bool ITitleProvider.IsVisibleTitle()
		{
			return false;
		}
		internal ChartTitle GetTitle2()
		{
			return ((ITitleProvider)this).GetTitle();
		}
		internal void SetTitle2(ChartTitle value)
		{
			((ITitleProvider)this).SetTitle(value);
		}
		internal ChartAxis DeepCopy()
		{
			// MemberwiseClone shares every reference field, so the mutable ones are replaced next.
			// crossingAxis, axisOwner, title and layoutContext stay shared with the original.
			ChartAxis chartAxis = (ChartAxis)base.MemberwiseClone();
			// Nulling the shared cache first makes GetAxisCache on the copy create a new cache for
			// the copy instead of returning the original's.
			chartAxis.axisCache = null;
			this.GetAxisCache().CopyTo(chartAxis.GetAxisCache());
			if (this.properties != null)
			{
				chartAxis.properties = this.properties.Clone();
			}
			if (this.chartFormat != null)
			{
				chartAxis.chartFormat = ChartElementBase.CloneFormat(this.chartFormat);
			}
			return chartAxis;
		}
		internal bool HasRoomFor(AxisLabelItem[] labels)
		{
			// Available length is the height for left/right axes and the width otherwise. For
			// example, a bottom axis 200 wide has room when GetRequiredLength returns at most 200.
			double num = this.IsVertical() ? ((double)this.bounds.Height) : ((double)this.bounds.Width);
			double num2 = this.GetRequiredLength(labels);
			return num >= num2;
		}
		/// <summary>
		/// Estimates the needed length by rendering each label through DataLabel.Create and
		/// tracking the widest and tallest result, both starting from the axis font size. The total
		/// is label count times the tallest label (vertical) or the widest label (horizontal), plus
		/// a margin num3. Example: three horizontal labels, widest 40, margin 10, give 3*40+10 =
		/// 130. layoutContext must be set, and axisOwner whenever the owner title or crossing axis
		/// is looked up.
		/// </summary>
		private double GetRequiredLength(AxisLabelItem[] labels)
		{
			float num = ChartHelper.GetFontSize(this.GetTextProperties(), this.layoutContext, false);
			float num2 = num;
			FontSettings fontSettings = this.layoutContext.GetLayout().GetDefaults().GetFontSettings();
			TextStyle textStyle = this.layoutContext.GetLayout().GetDefaults().GetTextStyle();
			// Every label is measured against the full axis width, whichever way the axis runs.
			float width = this.bounds.Width;
			ChartDrawingScale drawingScale = this.layoutContext.GetLayout().GetDrawingScale();
			AxisLabelItem[] array = labels;
			AxisLabelItem label;
			for (int i = 0; i < array.Length; i++)
			{
				label = array[i];
				ChartDataLabel dataLabel = ChartHelper.CreateLabel(label.GetText());
				LabelContext param = new LabelContext(this.GetTextProperties(), this.GetAxisLine(), fontSettings, textStyle, drawingScale, width);
				DataLabel renderedLabel = DataLabel.Create(dataLabel, param, this.layoutContext, true);
				RectangleF rectangleF = renderedLabel.GetBounds();
				num2 = Math.Max(rectangleF.Width, num2);
				num = Math.Max(renderedLabel.GetBounds().Height, num);
			}
			float num3 = 0f;
			// The margin applies to horizontal axes and to vertical axes whose owner has no title
			// or an overlaid one. A vertical axis whose owner title is not overlaid gets no
			// margin.
			bool flag = !this.IsVertical() || this.axisOwner.GetOwnerTitle() == null || this.axisOwner.GetOwnerTitle().GetDisplayState() == DisplayState.OVERLAY;
			if (flag)
			{
				num3 = ChartHelper.GetFontSize(new TextProperties(), this.layoutContext, false) + 153000f;
				// Horizontal axes whose labels sit on ticks rather than between them reserve one
				// more widest-label width plus twice the layout spacing.
				if (!this.IsBetweenTicks() && !this.IsVertical())
				{
					num3 += num2 + this.layoutContext.GetLayout().Spacing * 2f;
				}
			}
			double result = this.IsVertical() ? (num * labels.Length + num3) : (num2 * labels.Length + num3);
			ShapeRotation rotation = (ShapeRotation)this.GetTextProperties().GetRunProperties().GetProperty(PropertyId.ROTATION);
			// Rotated horizontal labels shrink by the cosine of the angle, applied to the label
			// part only. Example: 130 with margin 10 at an angle whose cosine is 0.5 gives
			// (130-10)*0.5+10 = 70.
			if (!this.IsVertical() && rotation != null && !AngleUtils.IsZero(rotation.GetAngle()))
			{
				result = (result - (double)num3) * Math.Cos(rotation.GetAngle()) + (double)num3;
			}
			return result;
		}
		internal AxisOwner GetAxisOwner()
		{
			return this.axisOwner;
		}
		internal void SetAxisOwner(AxisOwner owner)
		{
			this.axisOwner = owner;
		}
		internal RectangleF GetBounds()
		{
			return this.bounds;
		}
		internal void SetBounds(RectangleF value)
		{
			this.bounds = value;
		}
		internal ChartRenderContext GetLayoutContext()
		{
			return this.layoutContext;
		}
		internal void SetLayoutContext(ChartRenderContext context)
		{
			this.layoutContext = context;
		}
		internal AxisCache GetAxisCache()
		{
			if (this.axisCache == null)
			{
				this.axisCache = AxisCache.Create(this);
			}
			return this.axisCache;
		}
		internal bool IsVertical()
		{
			// Uses the stored position, not GetEffectivePosition, so a left axis shown on the
			// right by crossing still counts as vertical.
			return this.GetPosition() == AxisPosition2.Left || this.GetPosition() == AxisPosition2.Right;
		}
		internal ChartAxis GetCrossingAxis()
		{
			// Resolves the crossing axis once through the owner by CrossAxisId and caches it;
			// axisOwner must be set before the first call.
			if (this.crossingAxis == null)
			{
				this.crossingAxis = this.axisOwner.GetAxisById(this.GetCrossAxisId());
			}
			return this.crossingAxis;
		}
		internal void SetCrossingAxis(ChartAxis axis)
		{
			this.crossingAxis = axis;
		}
		internal bool IsBetweenTicks()
		{
			// True only for category or date axes whose crossing axis has CrossBetween set to
			// MIDDLE_CATEGORY; the crossing axis's setting decides, not this axis's own.
			return this.GetCrossingAxis().GetCrossBetween() == CrossBetweenType.MIDDLE_CATEGORY && (this.axisType == AxisPosition.CATEGORY || this.axisType == AxisPosition.DATE_TIME);
		}
		internal bool IsTickLabelPositionNone()
		{
			return this.GetTickLabelPosition() == TickLabelPosition.None;
		}
		internal bool IsLabelOutside()
		{
			// Low and High swap meaning when the crossing axis is reversed. Example: a bottom axis
			// with Low labels and a normal crossing axis gives flag true, flag2 true and flag3
			// false, so the result is false.
			bool flag = this.GetEffectivePosition() == AxisPosition2.Left || this.GetEffectivePosition() == AxisPosition2.Bottom;
			bool flag2 = this.GetCrossingAxis().IsOrientationNormal() ? (this.GetTickLabelPosition() == TickLabelPosition.Low) : (this.GetTickLabelPosition() == TickLabelPosition.High);
			bool flag3 = this.GetCrossingAxis().IsOrientationNormal() ? (this.GetTickLabelPosition() == TickLabelPosition.High) : (this.GetTickLabelPosition() == TickLabelPosition.Low);
			return (flag && !flag2) || flag3;
		}
		internal AxisPosition2 GetEffectivePosition()
		{
			// Crossing at the max of a reversed crossing axis, or at the min of a normal one,
			// moves Left to Right and Bottom to Top. Right and Top fall through to the next
			// checks.
			if ((this.GetCrossing() == AxisCrossType.Max && this.GetCrossingAxis().GetScaling().GetOrientation() == AxisOrientation.REVERSE) || (this.GetCrossing() == AxisCrossType.Min && this.GetCrossingAxis().GetScaling().GetOrientation() == AxisOrientation.DEFAULT))
			{
				if (this.GetPosition() == AxisPosition2.Left)
				{
					return AxisPosition2.Right;
				}
				if (this.GetPosition() == AxisPosition2.Bottom)
				{
					return AxisPosition2.Top;
				}
			}
			// The opposite pairings move Right to Left and Top to Bottom.
			if ((this.GetCrossing() == AxisCrossType.Min && this.GetCrossingAxis().GetScaling().GetOrientation() == AxisOrientation.REVERSE) || (this.GetCrossing() == AxisCrossType.Max && this.GetCrossingAxis().GetScaling().GetOrientation() == AxisOrientation.DEFAULT))
			{
				if (this.GetPosition() == AxisPosition2.Right)
				{
					return AxisPosition2.Left;
				}
				if (this.GetPosition() == AxisPosition2.Top)
				{
					return AxisPosition2.Bottom;
				}
			}
			// With automatic crossing, only a Right axis over a reversed crossing axis moves, to
			// Left; a Top axis keeps its stored position.
			if (this.GetCrossing() == AxisCrossType.Automatic && this.GetPosition() == AxisPosition2.Right && this.GetCrossingAxis().GetScaling().GetOrientation() == AxisOrientation.REVERSE)
			{
				return AxisPosition2.Left;
			}
			return this.GetPosition();
		}
		internal bool IsTickLabelNextTo()
		{
			// Uses GetDirectValue, unlike GetTickLabelPosition; a null result gives false.
			object obj = this.GetProperties().GetDirectValue(ChartAxisProperty.TICK_LABEL_POSITION);
			return obj != null && (TickLabelPosition)obj == TickLabelPosition.NextTo;
		}
		internal bool GetIsLayoutDirty()
		{
			return this.isLayoutDirty;
		}
		internal void SetIsLayoutDirty(bool value)
		{
			this.isLayoutDirty = value;
		}
		internal bool GetIsHidden()
		{
			return this.isHidden;
		}
		internal void SetIsHidden(bool value)
		{
			this.isHidden = value;
		}
		internal bool GetIsMirrored()
		{
			return this.isMirrored;
		}
		internal void SetIsMirrored(bool value)
		{
			this.isMirrored = value;
		}
		internal float GetDefaultFontSize()
		{
			// Computed on the first call and cached; layoutContext must be set by then, and later
			// context changes are not reflected.
			if (float.IsNaN(this.defaultFontSize))
			{
				this.defaultFontSize = ChartHelper.GetFontSize(this.GetTextProperties(), this.layoutContext, false);
			}
			return this.defaultFontSize;
		}
		internal float GetTickLength()
		{
			// The tick is a quarter of the default font size, e.g. 12 gives 3.
			return this.GetDefaultFontSize() / 4f;
		}
		internal float GetLabelOffsetDistance()
		{
			// An offset of 100 adds half the font size beyond the tick: font 12 and offset 100
			// give 3 + 12*0.5 = 9.
			return this.GetTickLength() + this.GetDefaultFontSize() * ((float)this.GetLabelOffset() / 200f);
		}
		internal double GetNumberFormatScale()
		{
			// With no number format the scale is 1.0.
			if (this.GetNumberFormat() == null)
			{
				return 1.0;
			}
			return this.GetNumberFormat().GetScale();
		}
		internal bool HasFixedMinimum()
		{
			// A NaN minimum in the scaling counts as not fixed; any other value counts as fixed.
			return !double.IsNaN(this.GetScaling().GetMinimum());
		}
		internal bool GetIsTitleFixed()
		{
			return this.isTitleFixed;
		}
		internal void SetIsTitleFixed(bool value)
		{
			this.isTitleFixed = value;
		}
		ChartFormat IDefaultValueProvider.GetDefaultValue()
		{
			return this.chartFormat;
		}
		void IDefaultValueProvider.SetDefaultValue(ChartFormat value)
		{
			this.chartFormat = value;
		}
	}
}
