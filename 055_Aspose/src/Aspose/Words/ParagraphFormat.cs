using System;
using System.Collections;

using Aspose.Words.Drawing;

namespace Aspose.Words
{
	/// <summary>
	/// Represents the formatting of a paragraph.
	/// </summary>
	public class ParagraphFormat : IParaAttrAccess, IInheritedAttrSource
	{
		/// <summary>
		/// The style collection may be null. Style then returns null, while the Style setter and
		/// the name-based properties use it without a check.
		/// </summary>
		internal ParagraphFormat(IParaAttrStore directory, StyleCollection styleCollection)
		{
			this.attrStore = directory;
			this.styles = styleCollection;
		}

		/// <summary>
		/// Clears all direct formatting of the paragraph.
		/// </summary>
		public void ClearFormatting()
		{
			// Removes only direct attributes. Values then resolve again through the store's
			// inheritance.
			this.attrStore.ClearParaAttrs();
		}

		/// <summary>
		/// Gets or sets the alignment of the paragraph.
		/// </summary>
		public ParagraphAlignment Alignment
		{
			get
			{
				return (ParagraphAlignment)this.attrStore.FetchParaAttr(1020);
			}

			set
			{
				this.attrStore.SetParaAttr(1020, value);
			}
		}

		/// <summary>
		/// True if the alignment is Justified or Distributed, False otherwise
		/// </summary>
		internal bool IsJustified()
		{
			ParagraphAlignment num = Alignment;
			// Both Justify and Distributed count as justified. Every other alignment returns
			// false.
			if (!(num == ParagraphAlignment.Justify))
			{
				return num == ParagraphAlignment.Distributed;
			}
			return true;
		}

		/// <summary>
		/// True to not add space between paragraphs of the same style; false to add space
		/// </summary>
		public bool NoSpaceBetweenParagraphsOfSameStyle
		{
			get
			{
				return (bool)this.attrStore.FetchParaAttr(1022);
			}

			set
			{
				this.attrStore.SetParaAttr(1022, value);
			}
		}

		internal bool GetSuppressBlankLines()
		{
			return (bool)this.attrStore.FetchParaAttr(1030);
		}

		internal void SetSuppressBlankLines(bool value)
		{
			this.attrStore.SetParaAttr(1030, value);
		}

		/// <summary>
		/// True to keep all lines of a paragraph on one page.
		/// </summary>
		public bool KeepTogether
		{
			get
			{
				return (bool)this.attrStore.FetchParaAttr(1040);
			}

			set
			{
				this.attrStore.SetParaAttr(1040, value);
			}
		}

		/// <summary>
		/// True to keep the paragraph on the same page with the next paragraph.
		/// </summary>
		public bool KeepWithNext
		{
			get
			{
				return (bool)this.attrStore.FetchParaAttr(1050);
			}

			set
			{
				this.attrStore.SetParaAttr(1050, value);
			}
		}

		/// <summary>
		/// True to start the paragraph on a new page.
		/// </summary>
		public bool PageBreakBefore
		{
			get
			{
				return (bool)this.attrStore.FetchParaAttr(1060);
			}

			set
			{
				this.attrStore.SetParaAttr(1060, value);
			}
		}

		/// <summary>
		/// True to suppress line numbering for this paragraph.
		/// </summary>
		public bool SuppressLineNumbers
		{
			get
			{
				return (bool)this.attrStore.FetchParaAttr(1130);
			}

			set
			{
				this.attrStore.SetParaAttr(1130, value);
			}
		}

		/// <summary>
		/// True to prevent words from being automatically hyphenated.
		/// </summary>
		public bool SuppressAutoHyphens
		{
			get
			{
				return (bool)this.attrStore.FetchParaAttr(1410);
			}

			set
			{
				this.attrStore.SetParaAttr(1410, value);
			}
		}

		/// <summary>
		/// Gets or sets whether to use orphan/widow control.
		/// </summary>
		/// <remarks>
		/// Orphan control means that the first line of the paragraph
		/// cannot stand alone on the last page of this section. It must be either pushed to the next page
		/// or the second line must be pulled back to keep together with the first one.
		/// Widow control works the same way but applies to the last (second) page of this paragraph.
		/// </remarks>
		public bool WidowControl
		{
			get
			{
				return (bool)this.attrStore.FetchParaAttr(1470);
			}

			set
			{
				this.attrStore.SetParaAttr(1470, value);
			}
		}

		internal bool GetSuppressOverlap()
		{
			return (bool)this.attrStore.FetchParaAttr(1070);
		}

		internal void SetSuppressOverlap(bool value)
		{
			this.attrStore.SetParaAttr(1070, value);
		}

		internal bool GetHiddenText()
		{
			return (bool)this.attrStore.FetchParaAttr(1080);
		}

		internal void SetHiddenText(bool value)
		{
			this.attrStore.SetParaAttr(1080, value);
		}

		internal bool GetAutoSpaceDE()
		{
			return (bool)this.attrStore.FetchParaAttr(1090);
		}

		internal void SetAutoSpaceDE(bool value)
		{
			this.attrStore.SetParaAttr(1090, value);
		}

		internal bool GetAutoSpaceDN()
		{
			return (bool)this.attrStore.FetchParaAttr(1100);
		}

		internal void SetAutoSpaceDN(bool value)
		{
			this.attrStore.SetParaAttr(1100, value);
		}

		internal bool GetMirrorIndents()
		{
			return (bool)this.attrStore.FetchParaAttr(1240);
		}

		internal void SetMirrorIndents(bool value)
		{
			this.attrStore.SetParaAttr(1240, value);
		}

		internal bool GetKeepLinesOnSamePage()
		{
			return (bool)this.attrStore.FetchParaAttr(1250);
		}

		internal void SetKeepLinesOnSamePage(bool value)
		{
			this.attrStore.SetParaAttr(1250, value);
		}

		internal bool GetSuppressSpacingAtTopOfPage()
		{
			return (bool)this.attrStore.FetchParaAttr(1270);
		}

		internal void SetSuppressSpacingAtTopOfPage(bool value)
		{
			this.attrStore.SetParaAttr(1270, value);
		}

		internal TextFlowMode GetTextFlowMode()
		{
			return (TextFlowMode)this.attrStore.FetchParaAttr(1510);
		}

		internal void SetTextFlowMode(TextFlowMode value)
		{
			this.attrStore.SetParaAttr(1510, value);
		}

		/// <summary>
		/// True for right-to-left text; false for left-to-right text.
		/// </summary>
		/// <remarks>
		/// This setting does not affect text with specific language support (such as Hebrew or Arabic).
		/// Hebrew or Arabic text is always output from right-to-left and other text is always output from left-to-right
		/// regardless of the value of this property.
		/// </remarks>
		/// <value>Indicates the text direction of the paragraph. Default value is false.</value>
		public bool Bidi
		{
			get
			{
				return (bool)this.attrStore.FetchParaAttr(1560);
			}

			set
			{
				this.attrStore.SetParaAttr(1560, value);
			}
		}

		/// <summary>
		/// Gets or sets the left indentation of the paragraph in points.
		/// </summary>
		public double LeftIndent
		{
			get
			{
				// Values are kept in twips, 20 per point. For example, a stored 720 reads as 36
				// points, and setting 18 points stores 360.
				return UnitConverter.TwipsToPoints((int)this.attrStore.FetchParaAttr(1160));
			}

			set
			{
				// The companion attribute 1165 is removed first, so that only the point-based
				// value set here stays direct for this indent.
				this.attrStore.RemoveParaAttr(1165);
				this.attrStore.SetParaAttr(1160, UnitConverter.PointsToTwips(value));
			}
		}

		/// <summary>
		/// Gets or sets the right indentation of the paragraph in points.
		/// </summary>
		public double RightIndent
		{
			get
			{
				return UnitConverter.TwipsToPoints((int)this.attrStore.FetchParaAttr(1150));
			}

			set
			{
				// Same pattern as LeftIndent: companion key 1155 is dropped before 1150 is stored.
				this.attrStore.RemoveParaAttr(1155);
				this.attrStore.SetParaAttr(1150, UnitConverter.PointsToTwips(value));
			}
		}

		/// <summary>
		/// Gets or sets the indentation of the first line of the paragraph in points.
		/// </summary>
		public double FirstLineIndent
		{
			get
			{
				return UnitConverter.TwipsToPoints((int)this.attrStore.FetchParaAttr(1170));
			}

			set
			{
				// Companion key 1175 is dropped before 1170 is stored. A negative value is stored
				// as is.
				this.attrStore.RemoveParaAttr(1175);
				this.attrStore.SetParaAttr(1170, UnitConverter.PointsToTwips(value));
			}
		}

		/// <summary>
		/// True when the space before the paragraph is set automatically.
		/// </summary>
		public bool SpaceBeforeAuto
		{
			get
			{
				return (bool)this.attrStore.FetchParaAttr(1210);
			}

			set
			{
				this.attrStore.SetParaAttr(1210, value);
			}
		}

		/// <summary>
		/// True when the space after the paragraph is set automatically.
		/// </summary>
		public bool SpaceAfterAuto
		{
			get
			{
				return (bool)this.attrStore.FetchParaAttr(1230);
			}

			set
			{
				this.attrStore.SetParaAttr(1230, value);
			}
		}

		/// <summary>
		/// Gets or sets the amount of space before the paragraph, in points.
		/// </summary>
		public double SpaceBefore
		{
			get
			{
				return UnitConverter.TwipsToPoints((int)this.attrStore.FetchParaAttr(1200));
			}

			set
			{
				// Companion key 1205 is dropped before 1200 is stored.
				this.attrStore.RemoveParaAttr(1205);
				this.attrStore.SetParaAttr(1200, UnitConverter.PointsToTwips(value));
			}
		}

		/// <summary>
		/// Gets or sets the amount of space after the paragraph, in points.
		/// </summary>
		public double SpaceAfter
		{
			get
			{
				return UnitConverter.TwipsToPoints((int)this.attrStore.FetchParaAttr(1220));
			}

			set
			{
				// Companion key 1225 is dropped before 1220 is stored.
				this.attrStore.RemoveParaAttr(1225);
				this.attrStore.SetParaAttr(1220, UnitConverter.PointsToTwips(value));
			}
		}

		/// <summary>
		/// Specifies the line spacing setup rule between all lines of this paragraph.
		/// </summary>
		public LineSpacingRule LineSpacingRule
		{
			get
			{
				return ((LineSpacingAttribute)this.attrStore.FetchParaAttr(1650)).GetRule();
			}

			set
			{
				// Changing only the rule edits the direct attribute object. If none existed, the
				// spacing comes from a copy of the inherited (style) value.
				LineSpacingAttribute lineSpacingAttr = (LineSpacingAttribute)GetOrCreateDirectAttr(1650);
				lineSpacingAttr.SetRule(value);
			}
		}

		/// <summary>
		/// Specifies a specific distance between adjacent lines of text, in points.
		/// </summary>
		public double LineSpacing
		{
			get
			{
				return UnitConverter.TwipsToPoints(((LineSpacingAttribute)this.attrStore.FetchParaAttr(1650)).GetSpacing());
			}

			set
			{
				// The spacing and the rule share one attribute object, so setting one keeps the
				// other's direct value.
				LineSpacingAttribute lineSpacingAttr = (LineSpacingAttribute)GetOrCreateDirectAttr(1650);
				lineSpacingAttr.SetSpacing(UnitConverter.PointsToTwips(value));
			}
		}

		internal double LineSpacingPoints()
		{
			return UnitConverter.ScalePoints(LineSpacing);
		}

		/// <summary>
		/// Returns true if the paragraph is an outline heading.
		/// </summary>
		public bool IsHeading
		{
			get
			{
				return Style.IsHeading;
			}
		}

		/// <summary>
		/// Returns true if the paragraph is a list item.
		/// </summary>
		public bool IsListItem
		{
			get
			{
				// A list id of 0 means the paragraph is not in a list. Any other id, even one that
				// is not defined, counts as a list item.
				return GetListId() != 0;
			}
		}

		internal int GetListLevel()
		{
			return (int)this.attrStore.FetchParaAttr(1110);
		}

		internal void SetListLevel(int value)
		{
			this.attrStore.SetParaAttr(1110, value);
		}

		internal int GetListId()
		{
			return (int)this.attrStore.FetchParaAttr(1120);
		}

		internal void SetListId(int value)
		{
			this.attrStore.SetParaAttr(1120, value);
		}

		/// <summary>
		/// Gets or sets the outline level of the paragraph.
		/// </summary>
		/// <remarks>
		/// Will be ignored if the paragraph is a list item or uses list formatting.
		/// In such a case, the outline level is determined by the paragraph's list level.
		/// </remarks>
		public OutlineLevel OutlineLevel
		{
			get
			{
				return (OutlineLevel)this.attrStore.FetchParaAttr(1280);
			}

			set
			{
				// The check relies on the enum order running from Level1 to BodyText. Any value
				// outside that span, including undefined casts, throws.
				if (value < OutlineLevel.Level1 || value > OutlineLevel.BodyText)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				this.attrStore.SetParaAttr(1280, value);
			}
		}

		/// <summary>
		/// Specifies the width of a frame containing the paragraph, in points.
		/// </summary>
		/// <returns>Width of a frame containing the paragraph in points.</returns>
		internal double GetFrameWidth()
		{
			return UnitConverter.TwipsToPoints((int)this.attrStore.FetchParaAttr(1310));
		}

		internal void SetFrameWidth(double value)
		{
			this.attrStore.SetParaAttr(1310, UnitConverter.PointsToTwips(value));
		}

		internal HeightRule GetHeightRule()
		{
			HeightAttribute heightAttr = (HeightAttribute)this.attrStore.FetchParaAttr(1430);
			return heightAttr.GetHeightRule();
		}

		internal void SetHeightRule(HeightRule value)
		{
			HeightAttribute heightAttr = (HeightAttribute)GetOrCreateDirectAttr(1430);
			heightAttr.SetHeightRule(value);
		}

		internal double GetHeightValue()
		{
			HeightAttribute heightAttr = (HeightAttribute)this.attrStore.FetchParaAttr(1430);
			return UnitConverter.TwipsToPoints(heightAttr.GetHeight());
		}

		internal void SetHeightValue(double value)
		{
			HeightAttribute heightAttr = (HeightAttribute)GetOrCreateDirectAttr(1430);
			heightAttr.SetHeight(UnitConverter.PointsToTwips(value));
		}

		internal double GetFrameX()
		{
			return UnitConverter.TwipsToPoints((int)this.attrStore.FetchParaAttr(1292));
		}

		internal void SetFrameX(double value)
		{
			this.attrStore.SetParaAttr(1292, UnitConverter.PointsToTwips(value));
		}

		internal double GetFrameY()
		{
			return UnitConverter.TwipsToPoints((int)this.attrStore.FetchParaAttr(1302));
		}

		internal void SetFrameY(double value)
		{
			this.attrStore.SetParaAttr(1302, UnitConverter.PointsToTwips(value));
		}

		internal HorizontalAlignment GetFrameHorizontalAlignment()
		{
			return (HorizontalAlignment)this.attrStore.FetchParaAttr(1290);
		}

		internal void SetFrameHorizontalAlignment(HorizontalAlignment value)
		{
			this.attrStore.SetParaAttr(1290, value);
		}

		internal VerticalAlignment GetFrameVerticalAlignment()
		{
			return (VerticalAlignment)this.attrStore.FetchParaAttr(1300);
		}

		internal void SetFrameVerticalAlignment(VerticalAlignment value)
		{
			this.attrStore.SetParaAttr(1300, value);
		}

		internal bool GetAllowOverlap()
		{
			return (bool)this.attrStore.FetchParaAttr(1520);
		}

		internal void SetAllowOverlap(bool value)
		{
			this.attrStore.SetParaAttr(1520, value);
		}

		internal RelativeHorizontalPosition GetHorizontalRelativePosition()
		{
			return (RelativeHorizontalPosition)this.attrStore.FetchParaAttr(1320);
		}

		internal void SetHorizontalRelativePosition(RelativeHorizontalPosition value)
		{
			this.attrStore.SetParaAttr(1320, value);
		}

		internal RelativeVerticalPosition GetVerticalRelativePosition()
		{
			return (RelativeVerticalPosition)this.attrStore.FetchParaAttr(1330);
		}

		internal void SetVerticalRelativePosition(RelativeVerticalPosition value)
		{
			this.attrStore.SetParaAttr(1330, value);
		}

		internal WrapType GetWrapType()
		{
			return (WrapType)this.attrStore.FetchParaAttr(1340);
		}

		internal void SetWrapType(WrapType value)
		{
			this.attrStore.SetParaAttr(1340, value);
		}

		internal double GetDistanceFromTextLeft()
		{
			return UnitConverter.TwipsToPoints((int)this.attrStore.FetchParaAttr(1500));
		}

		internal void SetDistanceFromTextLeft(double value)
		{
			this.attrStore.SetParaAttr(1500, UnitConverter.PointsToTwips(value));
		}

		internal double GetDistanceFromTextTop()
		{
			return UnitConverter.TwipsToPoints((int)this.attrStore.FetchParaAttr(1490));
		}

		internal void SetDistanceFromTextTop(double value)
		{
			this.attrStore.SetParaAttr(1490, UnitConverter.PointsToTwips(value));
		}

		internal TextOrientation GetTextOrientation()
		{
			return (TextOrientation)this.attrStore.FetchParaAttr(1480);
		}

		internal void SetTextOrientation(TextOrientation value)
		{
			this.attrStore.SetParaAttr(1480, value);
		}

		internal bool GetContextualSpacing()
		{
			return (bool)this.attrStore.FetchParaAttr(1660);
		}

		internal void SetContextualSpacing(bool value)
		{
			this.attrStore.SetParaAttr(1660, value);
		}

		/// <summary>
		/// Specifies the number of lines occupied by the paragraph with the 
		/// drop cap.
		/// </summary>
		/// <returns>Number of lines occupied by the paragraph with the 
		/// drop cap.
		/// </returns>
		public int LinesToDrop
		{
			get
			{
				return (int)this.attrStore.FetchParaAttr(1450);
			}

			set
			{
				// Zero is accepted; only negative counts are rejected.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				this.attrStore.SetParaAttr(1450, value);
			}
		}

		/// <summary>
		/// Specifies the drop cap position for the paragraph.
		/// </summary>
		/// <returns>Drop cap position</returns>
		public DropCapPosition DropCapPosition
		{
			get
			{
				return (DropCapPosition)this.attrStore.FetchParaAttr(1440);
			}

			set
			{
				// Setting None with no direct value is a no-op. It does not add a direct
				// attribute, and it leaves the frame relative positions untouched.
				if (this.attrStore.GetDirectParaAttr(1440) == null && value == DropCapPosition.None)
				{
					return;
				}

				this.attrStore.SetParaAttr(1440, value);
				// The position must be stored before the relative positions are adjusted. None and
				// any other value leave them as they are.
				UpdateDropCapPositions(value);
			}
		}

		/// <summary>
		/// Normal and Margin each overwrite keys 1320 and 1330. Any direct values set there before
		/// are replaced.
		/// </summary>
		private void UpdateDropCapPositions(DropCapPosition dropCapPosition)
		{
			switch (dropCapPosition)
			{
				case DropCapPosition.Normal:
					this.attrStore.SetParaAttr(1320, Aspose.Words.Drawing.RelativeHorizontalPosition.Column);
					this.attrStore.SetParaAttr(1330, Aspose.Words.Drawing.RelativeHorizontalPosition.Column);
					break;

				case DropCapPosition.Margin:
					this.attrStore.SetParaAttr(1320, Aspose.Words.Drawing.RelativeHorizontalPosition.Page);
					this.attrStore.SetParaAttr(1330, Aspose.Words.Drawing.RelativeHorizontalPosition.Column);
					break;

			}
		}

		/// <summary>
		/// Returns a Shading object that provides shading properties for a paragraph or text.
		/// </summary>
		public Shading Shading
		{
			get
			{
				// Reading this property has a side effect. If there is no direct shading, it
				// creates one and stores it directly, so the paragraph then has direct shading
				// even if nothing is changed.
				Shading shading = (Shading)this.attrStore.GetDirectParaAttr(1460);
				if (shading == null)
				{
					// The shading is given this format as its inherited source, so its unset
					// values still resolve through the store's inheritance.
					shading = new Shading((IInheritedAttrSource)this, 1460);
					this.attrStore.SetParaAttr(1460, shading);
				}
				return shading;
			}
		}

		/// <summary>
		/// Returns a Borders object that represents the borders of a paragraph or text.
		/// </summary>
		public BorderCollection Borders
		{
			get
			{
				// The collection is cached on this instance rather than kept in the attribute
				// store. ClearFormatting does not reset this field.
				if (this.borders == null)
				{
					this.borders = new BorderCollection(this);
				}
				return this.borders;
			}
		}

		/// <summary>
		/// Returns or sets the Style object that represents the style of the object.
		/// </summary>
		public Style Style
		{
			get
			{
				// Without a style collection there is no style to resolve, and null is returned.
				if (this.styles == null)
				{
					return null;
				}
				return this.styles.GetByIndex(GetStyleIndex(), 0);
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// A style from another document's collection has an index that means nothing here,
				// so it is rejected.
				if (value.Document != this.styles.Document)
				{
					throw new ArgumentException("This style belongs to a different document.");
				}
				if (value.Type != StyleType.Paragraph)
				{
					throw new ArgumentException("This style is not a paragraph style.");
				}
				// Only the index is stored; Style resolves it again through the collection on each
				// read.
				SetStyleIndex(value.GetIndex());
			}
		}

		/// <summary>
		/// Gets or sets the name of the paragraph style as it appears in the Style Gallery of Microsoft Word.
		/// </summary>
		public string StyleName
		{
			get { return this.Style.Name; }
			// The name lookup result is passed to the Style setter, which applies its null,
			// document and type checks.
			set { this.Style = this.styles.GetByName(value); }
		}

		/// <summary>
		/// Gets or sets the name of the style as a StyleIdentifier value.
		/// </summary>
		public StyleIdentifier StyleIdentifier
		{
			get { return this.Style.StyleIdentifier; }
			set { this.Style = this.styles.GetByStyleIdentifier(value); }
		}

		internal int GetStyleIndex()
		{
			// Only the direct value is consulted, then the built-in default. The inherited chain
			// used by FetchParaAttr is skipped for the style index.
			object directParaAttr = this.attrStore.GetDirectParaAttr(1000);
			if (directParaAttr == null)
			{
				return (int)AttributeDefaults.GetDefault(1000);
			}

			return (int)directParaAttr;
		}

		internal void SetStyleIndex(int value)
		{
			this.attrStore.SetParaAttr(1000, value);
		}

		/// <summary>
		/// Returns a TabStops collection that represents all the tab stops in the ParagraphFormat object.
		/// </summary>
		public TabStopCollection TabStops
		{
			get
			{
				// As with Shading, the first read stores an empty direct collection. Tab stops
				// inherited through the store are not copied into it.
				TabStopCollection ret = (TabStopCollection)this.attrStore.GetDirectParaAttr( 1140 );
				if(ret == null)
				{
					ret = new TabStopCollection();
					this.attrStore.SetParaAttr( 1140, ret );
				}
				return ret;
			}
		}

		internal object FetchAttr(int key)
		{
			return this.attrStore.FetchParaAttr(key);
		}

		internal bool HasDirectAttr(int key)
		{
			return this.attrStore.GetDirectParaAttr(key) != null;
		}

		/// <summary>
		/// Returns only the direct value, or null when it is not set here.
		/// </summary>
		object IParaAttrAccess.GetValueAt(int key)
		{
			return this.attrStore.GetDirectParaAttr(key);
		}

		/// <summary>
		/// Resolves through inheritance rather than the direct value alone.
		/// </summary>
		object IParaAttrAccess.GetValueOrNull(int key)
		{
			return this.attrStore.FetchInheritedParaAttr(key);
		}

		void IParaAttrAccess.SetValueAt(int key, object value)
		{
			this.attrStore.SetParaAttr(key, value);
		}

		/// <summary>
		/// Returns the shared defaults list, not the attributes set on this paragraph.
		/// </summary>
		SortedList IParaAttrAccess.GetSortedList()
		{
			return AttributeDefaults.SortedDefaults;
		}

		object IInheritedAttrSource.GetInheritedAttr(int key)
		{
			return this.attrStore.FetchInheritedParaAttr(key);
		}

		/// <summary>
		/// Returns the attribute stored directly on this paragraph. If there is none, it stores a
		/// copy of the inherited value (or the default) and returns that, so callers can change the
		/// object in place without touching the shared value. That value must implement
		/// IAttributeFactory, or the cast throws.
		/// </summary>
		private object GetOrCreateDirectAttr(int key)
		{
			object obj = this.attrStore.GetDirectParaAttr(key);
			if (obj != null)
			{
				return obj;
			}

			object obj2 = this.attrStore.FetchInheritedParaAttr(key);
			if (obj2 == null)
			{
				obj2 = AttributeDefaults.GetDefault(key);
			}
			// The copy is taken from the inherited (style) value, or from AttributeDefaults.
			object obj3 = ((IAttributeFactory)obj2).CreateCopy();
			this.attrStore.SetParaAttr(key, obj3);
			return obj3;
		}

		private readonly StyleCollection styles;

		private readonly IParaAttrStore attrStore;

		private BorderCollection borders;
	}
}
