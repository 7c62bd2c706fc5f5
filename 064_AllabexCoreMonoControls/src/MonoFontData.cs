namespace Allabex.Core.MonoControls
{
	#region USING DIRECTIVES
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.Security.Permissions;
	using System.Collections.Specialized;
	using System.Drawing;
	using System.Text;
	using Allabex.Core.MonoControls.Shared;
	#endregion

	/// <summary>
	/// Definition for MonoFontData class.
	/// It is very important to understand the Font reference counting and proper memory management for
	/// Font objects. Since creation of these objects is very expansive, we need to follow the "create once reuse many
	/// times" model. Also when creating a new font object from another font object (eg. making the font bold by tweaking
	/// the current font) is also very expansive. In that case, we should always cache the newly created font and reuse it
	/// when the font is to be used again. The memory usage for a font could be large and should be released ( using dispose)
	/// when it is no longer used.
	/// Also the objects created in this class should be capable of getting serialized/deserialized onto/from a file.
	/// This is because these objects could be part of some any forms appearance and therefore be cloned, serialized and deserialized.
	/// </summary>
	[Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class MonoFontData : SubObjectBase, ISerializable
	{
		/// <summary>
		/// This is the name of the font type face
		/// </summary>
		private string name = null;

		/// <summary>
		/// The size of the font specified in points
		/// </summary>
		private float sizeinpoints = 0f;

		/// <summary>
		/// The bold setting for the font
		/// </summary>
		private MonoDefaultableBoolean bold = MonoDefaultableBoolean.Default;

		/// <summary>
		/// The italic setting for the font
		/// </summary>
		private MonoDefaultableBoolean italic = MonoDefaultableBoolean.Default;

		/// <summary>
		/// The strikeout setting
		/// </summary>
		private MonoDefaultableBoolean strikeout = MonoDefaultableBoolean.Default;

		/// <summary>
		/// The underline setting
		/// </summary>
		private MonoDefaultableBoolean underline = MonoDefaultableBoolean.Default;

		/// <summary>
		/// This holds the properties that have non default settings.
		/// We need this to support the DB resourcing of the appearances.
		/// The flags used are exactly the same used for serization
		/// </summary>
		private MonoAppearancePropFlags nonDefaultSettings = MonoAppearancePropFlags.NoneSet;

		/// <summary>
		/// While looking up font families, if we fail to locate a font
		/// then we need to take an expensive path. We cache this list
		/// and therefore make the exception once per string.
		/// </summary>
		[ThreadStatic]
		private static StringCollection invalidFontList = null;

		/// <summary>
		/// The owner appearance object for this subobject
		/// </summary>
		private MonoAppearance owner;

		#region PROPERTIES

		/// <summary>
		/// The name of the font
		/// </summary>
		[Localizable(true),
		 TypeConverter(typeof(System.Drawing.FontConverter.FontNameConverter)),
		 Editor("System.Drawing.Design.FontNameEditor, System.Drawing.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		public string Name {
			get {
				// An empty or null name falls back to the owner's resource value when there is
				// one. The stored field stays empty.
				if (owner != null && owner.Resource != null)
					if (name == null || name.Length <= 0)
						return (string)owner.Resource.GetPropertyValue(MonoAppearancePropFlags.FontName, name);

				return name;
			}
			set {
				name = value;
				// A null or empty name clears the FontName flag, and any other value sets it.
				// ShouldSerialize and the resourcer read this flag.
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontName, value == null || value.Length == 0);
				NotifyPropChange(MonoFontDataPropIds.Name);
			}
		}

		/// <summary>
		/// The size of the font specified in points
		/// </summary>
		[Localizable(true)]
		public float SizeInPoints {
			get {
				// Zero means "not set". The getter then asks the owner's resource and passes 0 as
				// the fallback.
				if (owner != null && owner.Resource != null && sizeinpoints == 0)
					return (float)owner.Resource.GetPropertyValue(MonoAppearancePropFlags.FontSize, sizeinpoints);

				return sizeinpoints;
			}
			set {
				// Assigning the same value neither changes the flags nor raises a change
				// notification.
				if (sizeinpoints == value)
					return;

				sizeinpoints = value;
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontSize, value == 0);
				NotifyPropChange(MonoFontDataPropIds.SizeInPoints);
			}
		}

		/// <summary>
		/// The bold setting for the font
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoDefaultableBoolean Bold {
			get {
				// An explicit True or False wins over the resource. Only Default is resolved
				// through the owner.
				if (owner != null && owner.Resource != null && bold == MonoDefaultableBoolean.Default)
					return (MonoDefaultableBoolean)owner.Resource.GetPropertyValue(MonoAppearancePropFlags.FontBold, bold);

				return bold;
			}
			set {
				if (bold == value)
					return;

				// The check runs after the equality test, so re-assigning the current value never
				// throws.
				VerifyDefaultableBoolean(value);
				bold = value;
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontBold, value == MonoDefaultableBoolean.Default);
				NotifyPropChange(MonoFontDataPropIds.Bold);
			}
		}

		/// <summary>
		/// This controls italic
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoDefaultableBoolean Italic {
			get {
				if (owner != null && owner.Resource != null && italic == MonoDefaultableBoolean.Default)
					return (MonoDefaultableBoolean)owner.Resource.GetPropertyValue(MonoAppearancePropFlags.FontItalic, italic);

				return italic;
			}
			set {
				if (italic == value)
					return;

				VerifyDefaultableBoolean(value);
				italic = value;
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontItalic, value == MonoDefaultableBoolean.Default);
				NotifyPropChange(MonoFontDataPropIds.Italic);
			}
		}

		/// <summary>
		/// The strikeout setting for the font
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoDefaultableBoolean Strikeout {
			get {
				if (owner != null && owner.Resource != null && strikeout == MonoDefaultableBoolean.Default)
					return (MonoDefaultableBoolean)owner.Resource.GetPropertyValue(MonoAppearancePropFlags.FontStrikeout, strikeout);

				return strikeout;
			}
			set {
				if (strikeout == value)
					return;

				VerifyDefaultableBoolean(value);
				strikeout = value;
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontStrikeout, value == MonoDefaultableBoolean.Default);
				NotifyPropChange(MonoFontDataPropIds.Strikeout);
			}
		}

		/// <summary>
		/// The underline setting for the font
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoDefaultableBoolean Underline {
			get {
				if (owner != null && owner.Resource != null && underline == MonoDefaultableBoolean.Default)
					return (MonoDefaultableBoolean)owner.Resource.GetPropertyValue(MonoAppearancePropFlags.FontUnderline, underline);

				return underline;
			}
			set {
				if (underline == value)
					return;

				VerifyDefaultableBoolean(value);
				underline = value;
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontUnderline, value == MonoDefaultableBoolean.Default);
				NotifyPropChange(MonoFontDataPropIds.Underline);
			}
		}

		/// <summary>
		/// This is a helper property for design time support
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Localizable(true), DefaultValue("Default"), Browsable(false)]
		public string BoldAsString {
			// The string helpers read the raw field, not the resolved Bold, so resource values are
			// never written back as strings.
			get { return DefaultableBooleanToString(bold); }
			// Parsing goes through the Bold setter, so the flags and notifications stay in step.
			set { Bold = StringToDefaultableBoolean(value); }
		}

		/// <summary>
		/// This is a helper property for design time support
		/// </summary>
		[DefaultValue("Default"), Localizable(true), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string ItalicAsString {
			get { return DefaultableBooleanToString(italic); }
			set { Italic = StringToDefaultableBoolean(value); }
		}

		/// <summary>
		/// This is a helper property for design time support
		/// </summary>
		[DefaultValue("Default"), Localizable(true), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string StrikeoutAsString {
			get { return DefaultableBooleanToString(strikeout); }
			set { Strikeout = StringToDefaultableBoolean(value); }
		}

		/// <summary>
		/// This is a helper property for design time support
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), Localizable(true), DefaultValue("Default")]
		public string UnderlineAsString {
			get { return DefaultableBooleanToString(underline); }
			set { Underline = StringToDefaultableBoolean(value); }
		}

		/// <summary>
		/// This returns the list of properties for this subobject that had datachanged
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoAppearancePropFlags NonDefaultSettings {
			get { return this.nonDefaultSettings; }
		}

		/// <summary>
		/// The appearance that owns this subobject
		/// </summary>
		internal MonoAppearance Owner {
			get { return this.owner; }
			set { this.owner = value; }
		}

		#endregion PROPERTIES

		/// <summary>
		/// The default constructor
		/// </summary>
		public MonoFontData()
		{
		}

		/// <summary>
		/// Deserializing constructor
		/// </summary>
		private MonoFontData(SerializationInfo info, StreamingContext context)
		{
		}

		/// <summary>
		/// Serialize this object
		/// </summary>
		[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

		/// <summary>
		/// This resets this object to its initial state
		/// </summary>
		public void Reset()
		{
			// The fields are cleared directly rather than through the setters. A single FontData
			// change notification replaces the per-property ones.
			this.name = null;
			this.sizeinpoints = 0;
			this.bold = MonoDefaultableBoolean.Default;
			this.italic = MonoDefaultableBoolean.Default;
			this.strikeout = MonoDefaultableBoolean.Default;
			this.underline = MonoDefaultableBoolean.Default;
			// The flags are cleared together with the fields, so ShouldSerialize returns false
			// afterwards.
			this.nonDefaultSettings = MonoAppearancePropFlags.NoneSet;
			ResetTag();
			NotifyPropChange(MonoAppearancePropIds.FontData);
		}

		/// <summary>
		/// This method is used by the property serialization and it tests if any properties are set non default
		/// on this object indicating it is in use and should be serialized.
		/// </summary>
		internal bool ShouldSerialize()
		{
			// True when any property has been set to a non-default value.
			return this.nonDefaultSettings != MonoAppearancePropFlags.NoneSet;
		}

		/// <summary>
		/// This creates a new font object merging in our non null properties onto the passed in baseFont to
		/// produce a new font.
		/// <p class="body">
		/// Any properties for this font data that are not set will get it's value from the passed in baseFont.
		/// If no values are overriden the this function will return null in which case the caller
		/// should use the font unmodified.
		/// </p>
		/// <p class="note"> <b>Note:</b> The font object returned is owned by the caller and so it is responsible for
		/// disposing the font object that it gets back.
		/// </p>
		/// </summary>
		/// <param name="baseFont">A base font to be merged on top of, can't be null</param>
		/// <returns>A newly created Font object or null if the baseFont was passed in</returns>
		/// <seealso cref="Font" />
		internal Font CreateFont(Font baseFont)
		{
			return this.CreateFont(baseFont, 1f);
		}

		/// <summary>
		/// Same as CreateFont(baseFont), but an explicit size is multiplied by scalingFactor. The
		/// returned font belongs to the caller and must be disposed.
		/// </summary>
		internal Font CreateFont(Font baseFont, float scalingFactor)
		{
			// The base font supplies every unset value, so it is required.
			if (baseFont == null)
				throw new ArgumentNullException("LE_ArgumentNullException_37");

			// Check if this monfont is same as the basefont, in this case we can just return null
			if (!this.IsFontDifferentThanBase(baseFont, scalingFactor))
				return null;

			// Each attribute that is Default takes the base font's value. An explicit True or
			// False overrides it.
			FontStyle fontStyle = FontStyle.Regular;

			// Merge each attribute individually
			if (bold == MonoDefaultableBoolean.Default) {
				if (baseFont.Bold)
					fontStyle |= FontStyle.Bold;
			}
			else if (IsTrue(bold))
				fontStyle |= FontStyle.Bold;

			if (italic == MonoDefaultableBoolean.Default) {
				if (baseFont.Italic)
					fontStyle |= FontStyle.Italic;
			}
			else if (IsTrue(italic))
				fontStyle |= FontStyle.Italic;

			if (strikeout == MonoDefaultableBoolean.Default) {
				if (baseFont.Strikeout)
					fontStyle |= FontStyle.Strikeout;
			}
			else if (IsTrue(strikeout))
				fontStyle |= FontStyle.Strikeout;

			if (underline == MonoDefaultableBoolean.Default) {
				if (baseFont.Underline)
					fontStyle |= FontStyle.Underline;
			}
			else if (IsTrue(underline))
				fontStyle |= FontStyle.Underline;

			// The size comes from the base font unless this data sets a positive size. A set size
			// is multiplied by the scaling factor: 10pt with a factor of 1.5 gives 15pt.
			float fontSize = baseFont.SizeInPoints;
			if (sizeinpoints > 0.0f)
				fontSize = sizeinpoints * scalingFactor;

			// The base family is used when the name is null, empty, or listed as invalid.
			FontFamily fontFamily = baseFont.FontFamily;
			if (name != null) {
				// create a font matching this name
				if (name.Length > 0) {
					// before I construct a FontFamily, check the string to verify it's not going to generate
					// an exception. This saves us an expensive exception being thrown by the FontFamily
					// constructor each time this font gets re-created.
					if (!IsInvalidFontFamily(name)) {
						string temp = name;
						try {
							try {
								fontFamily = new FontFamily(temp);
							}
							catch (Exception) {
								// The failed name is recorded before rethrowing, so later calls
								// skip the FontFamily constructor for this name through
								// IsInvalidFontFamily.
								AddInvalidFontFamily(temp);
								throw;
							}

							// If the style is not available for this particular family,
							// we will try for a close match.
							if (!fontFamily.IsStyleAvailable(fontStyle)) {
								// Only bold and italic take part in the fallback below. Underline
								// and strikeout are kept in otherBits and added back at the end.
								// For example, Bold|Italic|Underline gives a mask of Bold|Italic
								// and otherBits of Underline.
								FontStyle italicBoldMask = fontStyle & (FontStyle.Bold | FontStyle.Italic);
								FontStyle otherBits = (FontStyle)(((int)fontStyle) & ~((int)italicBoldMask));

								// first get rid of italic
								if ((italicBoldMask & FontStyle.Italic) != 0)
									italicBoldMask ^= FontStyle.Italic;

								// Bold alone is not available either. Italic is restored and bold
								// is dropped instead, so bold-italic tries Italic next.
								if (!fontFamily.IsStyleAvailable(italicBoldMask)) {
									// we'll put back italic to see if a combo of italic and bold work.
									if ((fontStyle & FontStyle.Italic) != 0)
										italicBoldMask |= FontStyle.Italic;

									// get rid of bold
									if ((italicBoldMask & FontStyle.Bold) != 0)
										italicBoldMask ^= FontStyle.Bold;

									// Italic is used as the last guess whenever bold or italic was
									// asked for, even if only bold was requested.
									if (!fontFamily.IsStyleAvailable(italicBoldMask)) {
										// if we started with bold-italic but found no match, then
										// lets try italic only.
										if ((fontStyle & (FontStyle.Bold | FontStyle.Italic)) != 0)
											italicBoldMask = FontStyle.Italic;

										// Nothing close matched. The style falls back to Regular,
										// or to Bold or Italic when the family offers one of them,
										// so the Font constructor gets a style the family
										// supports.
										if (!fontFamily.IsStyleAvailable(italicBoldMask)) {
											// OK, every possibility has been exhausted, lets default to a style
											// that is available.
											italicBoldMask = FontStyle.Regular;

											if (fontFamily.IsStyleAvailable(FontStyle.Bold))
												italicBoldMask = FontStyle.Bold;
											else if (fontFamily.IsStyleAvailable(FontStyle.Italic))
												italicBoldMask = FontStyle.Italic;
										}
									}
								}

								// Give the new style back to fontStyle.
								fontStyle = italicBoldMask | otherBits;
							}
						}
						catch { }
					}
				}
			}

			try {
				return new Font(fontFamily, fontSize, fontStyle, GraphicsUnit.Point);
			}
			catch (Exception) {
			} finally {
				// A family created here is owned by this method and is disposed once the Font has
				// been built. The base font's family belongs to the caller and must not be
				// disposed.
				if (fontFamily != null && !ReferenceEquals(fontFamily, baseFont.FontFamily))
					fontFamily.Dispose();
			}
			// Reached only when the Font constructor threw. Callers treat null as "use the base
			// font unchanged".
			return null;
		}

		/// <summary>
		/// This method returns true if the two fonts are the same. It ignores the base font.
		/// It is used to compare if this font data is the same as teh other font data
		/// </summary>
		internal bool IsSameFont(MonoFontData monoFontData)
		{
			// A missing font data counts as equal only when this one has nothing set either.
			if (monoFontData == null)
				return !this.ShouldSerialize();

			// Now go through all the attributes and compare to the other font data's
			if (this.bold != monoFontData.bold)
				return false;

			if (this.italic != monoFontData.italic)
				return false;

			if (this.sizeinpoints != monoFontData.sizeinpoints)
				return false;

			if (this.strikeout != monoFontData.strikeout)
				return false;

			if (this.underline != monoFontData.underline)
				return false;

			// Names are compared ignoring case. Two null names compare equal.
			return String.Compare(name, monoFontData.name, true, System.Globalization.CultureInfo.CurrentCulture) == 0;
		}

		/// <summary>
		/// This method returns true if the two fonts are the same.
		/// It is used to compare if Font generated by this font data is the same as the passed in Font. So the basefont
		/// is used to override any defaultable values in this font data, and if the fonts are the same they return true
		/// </summary>
		/// <param name="baseFont">teh default font to use for this font data</param>
		/// <param name="font">teh actual font object</param>
		internal bool IsSameFont(Font baseFont, Font font)
		{
			return this.IsSameFont(baseFont, font, 1f);
		}

		/// <summary>
		/// This method returns true if the two fonts are the same.
		/// It is used to compare if Font generated by this font data is the same as the passed in Font. So the basefont
		/// is used to override any defaultable values in this font data, and if the fonts are the same they return true
		/// </summary>
		/// <param name="baseFont">the default font to use for this font data</param>
		/// <param name="monoFontData">the font data to compare</param>
		public bool IsSameFont(Font baseFont, MonoFontData monoFontData) {
			// Attributes that differ only because one side is Default still count as the same,
			// provided the set side equals the base font's value. For example, Bold=True against
			// Default matches a bold base font.
			if (this.bold != monoFontData.bold) {
				// a set value must agree with the base font
				if (this.bold != MonoDefaultableBoolean.Default && IsTrue(bold) != baseFont.Bold)
					return false;
				if (monoFontData.bold != MonoDefaultableBoolean.Default && IsTrue(monoFontData.bold) != baseFont.Bold)
					return false;
			}

			if (this.italic != monoFontData.italic) {
				// a set value must agree with the base font
				if (this.italic != MonoDefaultableBoolean.Default && IsTrue(this.italic) != baseFont.Italic)
					return false;
				if (monoFontData.italic != MonoDefaultableBoolean.Default && IsTrue(monoFontData.italic) != baseFont.Italic)
					return false;
			}

			if (this.strikeout != monoFontData.strikeout) {
				// a set value must agree with the base font
				if (this.strikeout != MonoDefaultableBoolean.Default && IsTrue(this.strikeout) != baseFont.Strikeout)
					return false;
				if (monoFontData.strikeout != MonoDefaultableBoolean.Default && IsTrue(monoFontData.strikeout) != baseFont.Strikeout)
					return false;
			}

			if (this.underline != monoFontData.underline) {
				// a set value must agree with the base font
				if (this.underline != MonoDefaultableBoolean.Default && IsTrue(underline) != baseFont.Underline)
					return false;
				if (monoFontData.underline != MonoDefaultableBoolean.Default && IsTrue(monoFontData.underline) != baseFont.Underline)
					return false;
			}

			// A size of zero means unset. A set size must equal the base size for the two to
			// match. For example, 10 against 0 with a 10pt base is the same.
			if (this.sizeinpoints != monoFontData.sizeinpoints) {
				// if one or both are default, we need to check
				if (this.sizeinpoints > 0.0f && this.sizeinpoints != baseFont.SizeInPoints)
					return false;
				if (monoFontData.sizeinpoints > 0.0f && monoFontData.sizeinpoints != baseFont.SizeInPoints)
					return false;
			}

			// Null names are treated as empty so that null and "" compare equal.
			string compareFamilyName = name == null ? string.Empty : name;
			string compareFamilyName2 = monoFontData.name == null ? string.Empty : monoFontData.name;
			if (String.Compare(compareFamilyName, compareFamilyName2, true, System.Globalization.CultureInfo.CurrentCulture) != 0) {
				// A set name that differs from the other side must match the base font's name,
				// ignoring case.
				if (name != null && name.Length > 0 && String.Compare(name, baseFont.Name, true, System.Globalization.CultureInfo.CurrentCulture) != 0)
					return false;

				if (monoFontData.name != null && monoFontData.name.Length > 0 && String.Compare(monoFontData.name, baseFont.Name, true, System.Globalization.CultureInfo.CurrentCulture) != 0)
					return false;
			}

			return true;
		}

		/// <summary>
		/// This method returns true if the two fonts are the same.  In this case the fonts are the same if the overriden
		/// attributes
		/// on this font data are the same.
		/// It is used to compare if Font generated by this font data is the same as the passed in Font. So the baseFont
		/// is used to override any defaultable values in this font datat, and if the fonts are the same they return true
		/// The scaling factor is used in case the font needs to be scaled for placeHolder
		/// </summary>
		/// <param name="baseFont">teh default font</param>
		/// <param name="font">the candidate font to be compared to</param>
		/// <param name="scalingFactor">the scaling factor to be applied</param>
		/// <returns>returns true if the two fonts are the same</returns>
		internal bool IsSameFont(Font baseFont, Font font, float scalingFactor)
		{
			// A Default attribute must match the base font. A set attribute must match its own
			// value.
			if (bold == MonoDefaultableBoolean.Default) {
				// up to the default font out font style in this case
				if (baseFont.Bold != font.Bold)
					return false;
			}
			else
				if (IsTrue(bold) != font.Bold)
					return false;

			if (italic == MonoDefaultableBoolean.Default) {
				if (baseFont.Italic != font.Italic)
					return false;
			}
			else
				if (IsTrue(italic) != font.Italic)
					return false;

			if (strikeout == MonoDefaultableBoolean.Default) {
				if (baseFont.Strikeout != font.Strikeout)
					return false;
			}
			else
				if (IsTrue(strikeout) != font.Strikeout)
					return false;

			if (underline == MonoDefaultableBoolean.Default) {
				if (baseFont.Underline != font.Underline)
					return false;
			}
			else
				if (IsTrue(underline) != font.Underline)
					return false;

			// The candidate must have the scaled size when a size is set. For example, 8pt with a
			// factor of 2 expects 16pt. Otherwise it must have the base font's size.
			if (sizeinpoints * scalingFactor > 0.0f) {
				if (sizeinpoints * scalingFactor != font.SizeInPoints)
					return false;
			}
			else
				if (baseFont.SizeInPoints != font.SizeInPoints)
					return false;

			string testFontName = font.Name;
			// Names known to be invalid are treated as unset, matching the base font that
			// CreateFont falls back to. This comparison is case-sensitive, unlike the other
			// overloads.
			if (name != null && name.Length > 0 && !IsInvalidFontFamily(name)) {
				if (name != testFontName)
					return false;
			}
			else
				if (testFontName != baseFont.Name)
					return false;

			return true;
		}

		/// <summary>
		/// This returns a string describing the font settings. The string is of the format Arial, 12pt, Bold=True etc
		/// </summary>
		/// <returns>a string representing the font</returns>
		public override string ToString() {
			// An unset object prints "Default" instead of an empty string.
			if (!this.ShouldSerialize())
				return "Default";

			// A null name gives an empty builder. The result then starts directly with the size or
			// the first attribute.
			StringBuilder fontSpec = new StringBuilder(name, 100);

			// append attributes that are specified to the original name
			bool needsTrailingComma = (name != null) && (name.Length > 0);
			if (sizeinpoints > 0.0f) {
				AppendSeparatorHelper(fontSpec, ref needsTrailingComma);
				fontSpec.Append(sizeinpoints);
				fontSpec.Append("pt");
				// Every part that was written re-arms the separator for the next part.
				needsTrailingComma = true;
			}

			if (bold != MonoDefaultableBoolean.Default) {
				AppendSeparatorHelper(fontSpec, ref needsTrailingComma);
				fontSpec.Append("Bold=");
				fontSpec.Append(IsTrue(bold).ToString());
				needsTrailingComma = true;
			}

			if (italic != MonoDefaultableBoolean.Default) {
				AppendSeparatorHelper(fontSpec, ref needsTrailingComma);
				fontSpec.Append("Italic=");
				fontSpec.Append(IsTrue(italic).ToString());
				needsTrailingComma = true;
			}

			if (underline != MonoDefaultableBoolean.Default) {
				AppendSeparatorHelper(fontSpec, ref needsTrailingComma);
				fontSpec.Append("Underline=");
				fontSpec.Append(IsTrue(underline).ToString());
				needsTrailingComma = true;
			}

			if (strikeout != MonoDefaultableBoolean.Default) {
				AppendSeparatorHelper(fontSpec, ref needsTrailingComma);
				fontSpec.Append("Strikeout=");
				// Strikeout is written last, so the flag is not re-armed after it.
				fontSpec.Append(IsTrue(strikeout).ToString());
			}

			return fontSpec.ToString();
		}

		/// <summary>
		/// Small helper routine
		/// Here we need to append a separator only if we are adding
		/// more to the STringBuilder. If nothing has been added
		/// then we don't need to add the separator. Once started
		/// appending the caller needs to reset the flag so we append
		/// the right amount next time.
		/// </summary>
		/// <param name="sb">The string builder </param>
		/// <param name="needsTrailingComma">if true then append a comma seprator</param>
		private static void AppendSeparatorHelper(StringBuilder sb, ref bool needsTrailingComma) {
			// Nothing has been written yet, so no separator is added.
			if (!needsTrailingComma)
				return;

			sb.Append(", ");
			needsTrailingComma = false;
		}

		/// <summary>
		/// This method returns true if the font generated by this font data is different than the base font.
		/// This method basically tries to see if cretaing the font is even necessary. For eg. if font overrides
		/// were not specified then this method will return false.
		/// </summary>
		/// <param name="baseFont">The default font to compare to</param>
		/// <returns>return true if the font is different</returns>
		internal bool IsFontDifferentThanBase(Font baseFont) {
			return this.IsFontDifferentThanBase(baseFont, 1f);
		}

		internal bool IsFontDifferentThanBase(Font baseFont, float scalingFactor) {
			// True when any set attribute differs from the base font. A set size is compared after
			// scaling, and an invalid name is ignored. If nothing is set, the result is always
			// false.
			if (name != null && name.Length > 0 && !IsInvalidFontFamily(name) && name != baseFont.Name
				 || (sizeinpoints * scalingFactor > 0.0f && sizeinpoints * scalingFactor != baseFont.SizeInPoints)
				 || (bold != MonoDefaultableBoolean.Default && (baseFont.Bold != IsTrue(bold)))
				 || (italic != MonoDefaultableBoolean.Default && (baseFont.Italic != IsTrue(italic)))
				 || (strikeout != MonoDefaultableBoolean.Default && (baseFont.Strikeout != IsTrue(strikeout)))
				 || (underline != MonoDefaultableBoolean.Default && (baseFont.Underline != IsTrue(underline))))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Returns true if the value is True.
		/// </summary>
		private static bool IsTrue(MonoDefaultableBoolean value) {
			// Default counts as false here. Callers test for Default first whenever the base font
			// should decide.
			return ((value == MonoDefaultableBoolean.True) ? true : false);
		}

		/// <summary>
		/// This method copies the settings from the source MonoFontData onto this instance
		/// wherever this instance has no setting of its own
		/// </summary>
		/// <param name="source">the source </param>
		internal void Merge(MonoFontData source) {
			// Only values this instance lacks are filled from the source. Set values are never
			// overwritten.
			if (source.name != null && source.name.Length > 0) {
				if (name == null || name.Length < 1) {
					name = (string)((ICloneable)source.name).Clone();
					MaintainNonDefaultFlags(MonoAppearancePropFlags.FontName, false);
				}
			}

			// simple cases
			if (sizeinpoints == 0) {
				sizeinpoints = source.sizeinpoints;
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontSize, sizeinpoints == 0);
			}

			// Each copied attribute updates its flag, so a Default copied from the source stays
			// unflagged.
			if (bold == MonoDefaultableBoolean.Default) {
				bold = source.bold;
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontBold, bold == MonoDefaultableBoolean.Default);
			}

			if (italic == MonoDefaultableBoolean.Default) {
				italic = source.italic;
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontItalic, italic == MonoDefaultableBoolean.Default);
			}

			if (strikeout == MonoDefaultableBoolean.Default) {
				strikeout = source.strikeout;
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontStrikeout, strikeout == MonoDefaultableBoolean.Default);
			}

			// Underline is already set, so there is nothing left to merge.
			if (underline != MonoDefaultableBoolean.Default)
				return;

			underline = source.underline;
			MaintainNonDefaultFlags(MonoAppearancePropFlags.FontUnderline, underline == MonoDefaultableBoolean.Default);
		}

		#region SERIALIZATION SUPPORT METHODS

		/// <summary>
		/// This method is used to support the serializer at design time
		/// </summary>
		internal bool ShouldSerializeName() {
			// An empty name is still serialized. Only null is skipped.
			return !(name == null);
		}

		/// <summary>
		/// This method is used to support the serializer at design time
		/// </summary>
		public void ResetName() {
			// This goes through the setter so that the flag is cleared and a notification is
			// raised.
			this.Name = null;
		}

		/// <summary>
		/// This method is used to support the serializer at design time
		/// </summary>
		internal bool ShouldSerializeSizeInPoints() {
			return !(sizeinpoints == 0);
		}

		/// <summary>
		/// This method is used to support the serializer at design time
		/// </summary>
		public void ResetSizeInPoints() {
			SizeInPoints = 0.0f;
		}

		/// <summary>
		/// This method is used to support the serializer at design time
		/// </summary>
		internal bool ShouldSerializeBold() {
			return bold != MonoDefaultableBoolean.Default;
		}

		/// <summary>
		/// This method is used to support the serializer at design time
		/// </summary>
		public void ResetBold() {
			Bold = MonoDefaultableBoolean.Default;
		}

		/// <summary>
		/// This method is used to support the serializer at design time
		/// </summary>
		internal bool ShouldSerializeItalic() {
			return italic != MonoDefaultableBoolean.Default;
		}

		/// <summary>
		/// This method is used to support the serializer at design time
		/// </summary>
		public void ResetItalic() {
			Italic = MonoDefaultableBoolean.Default;
		}

		/// <summary>
		/// This method is used to support the serializer at design time
		/// </summary>
		internal bool ShouldSerializeStrikeout() {
			return strikeout != MonoDefaultableBoolean.Default;
		}

		/// <summary>
		/// This method is used to support the serializer at design time
		/// </summary>
		public void ResetStrikeout() {
			Strikeout = MonoDefaultableBoolean.Default;
		}

		/// <summary>
		/// This method is used to support the serializer at design time
		/// </summary>
		internal bool ShouldSerializeUnderline() {
			return underline != MonoDefaultableBoolean.Default;
		}

		/// <summary>
		/// This method is used to support the serializer at design time
		/// </summary>
		public void ResetUnderline() {
			Underline = MonoDefaultableBoolean.Default;
		}

		#endregion

		/// <summary>
		/// This function converts the MonoDefaultableBoolean to a string for serialization purposes.
		/// </summary>
		/// <param name="value">enum to convert</param>
		/// <returns>The value as a string</returns>
		private static string DefaultableBooleanToString(MonoDefaultableBoolean value) {
			switch (value) {
				case MonoDefaultableBoolean.True:
					return "True";
				case MonoDefaultableBoolean.False:
					return "False";
			}

			// Any value that is neither True nor False is written as "Default".
			return "Default";
		}

		/// <summary>
		/// This function converts the string to a DefaultableBoolean for serialization purposes.
		/// </summary>
		/// <param name="value">string</param>
		/// <returns>The value as a MonoDefaultableBoolean</returns>
		private static MonoDefaultableBoolean StringToDefaultableBoolean(string value) {
			// Only the first non-space character is read, and case is ignored. "true", "T" and "
			// Tx" all give True. Null, empty, or any other text gives Default.
			if (value != null) {
				string trimmedValue = value.Trim();
				if (trimmedValue.Length > 0) {
					switch (trimmedValue[0]) {
						case 'F':
						case 'f':
							return MonoDefaultableBoolean.False;
						case 'T':
						case 't':
							return MonoDefaultableBoolean.True;
					}
				}
			}

			return MonoDefaultableBoolean.Default;
		}

		/// <summary>
		/// This method clones this object
		/// </summary>
		/// <returns>returns a clone of this object</returns>
		internal MonoFontData Clone() {
			// Owner and tag are not copied, so the clone starts without an owner and reads no
			// resource values until it is given one.
			MonoFontData clone = new MonoFontData();
			clone.bold = bold;
			clone.italic = italic;
			// The string reference is shared. Strings are immutable, so this is enough.
			clone.name = name;
			clone.sizeinpoints = sizeinpoints;
			clone.strikeout = strikeout;
			clone.underline = underline;
			clone.nonDefaultSettings = this.nonDefaultSettings;

			return clone;
		}

		#region DB RESOURCING SUPPORT METHODS
		/// <summary>
		/// This method is used internally by the property setters to denote which properties that this
		/// object has set. This list is used by the db resourcer to save widths at
		/// design time.
		/// </summary>
		/// <param name="propFlag">the flag for the property whose non default state we are maintaining</param>
		/// <param name="isDefault">is true if the property is default</param>
		private void MaintainNonDefaultFlags(MonoAppearancePropFlags propFlag, bool isDefault) {
			// Setting a property to its default clears its bit. Any other value sets it.
			if (isDefault)
				this.nonDefaultSettings &= (~propFlag);
			else
				this.nonDefaultSettings |= propFlag;
		}

		/// <summary>
		/// Returns true if the font family is in the invalid font list.
		/// </summary>
		private static bool IsInvalidFontFamily(string fontFamily) {
			// Null means no failure has been recorded on this thread yet.
			if (invalidFontList != null)
				return invalidFontList.Contains(fontFamily);

			return false;
		}

		/// <summary>
		/// DB Resourcer method
		/// If we throw an exception inside the FontFamily constructor we need to add it to
		/// the invalid font list.
		/// </summary>
		private static void AddInvalidFontFamily(string fontFamily) {
			if (invalidFontList == null)
				invalidFontList = new StringCollection();

			// Duplicates are skipped, so each name appears once.
			if (invalidFontList.Contains(fontFamily))
				return;

			invalidFontList.Add(fontFamily);
		}
		#endregion

		/// <summary>
		/// Throws if the value is not a valid MonoDefaultableBoolean
		/// </summary>
		private static void VerifyDefaultableBoolean(MonoDefaultableBoolean value) {
			// The valid values are the range from Default to False. Anything outside it throws
			// InvalidEnumArgumentException.
			if (value < MonoDefaultableBoolean.Default || value > MonoDefaultableBoolean.False)
				throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// This method merges in the passed in font onto this font data
		/// </summary>
		internal void MergeFont(Font font, bool overwrite) {
			// A null font leaves this data unchanged.
			if (font == null)
				return;

			// now we want to overwrite the monofontdata from the font. However we want to preserve current
			// setting if the overwrite flag is false.
			if (overwrite || this.bold == MonoDefaultableBoolean.Default) {
				bold = font.Bold ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.False;
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontBold, false);
			}

			if (overwrite || this.italic == MonoDefaultableBoolean.Default) {
				italic = font.Italic ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.False;
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontItalic, false);
			}

			if (overwrite || string.IsNullOrEmpty(name)) {
				name = font.Name;
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontName, string.IsNullOrEmpty(name));
			}

			if (overwrite || sizeinpoints == 0) {
				sizeinpoints = font.SizeInPoints;
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontSize, sizeinpoints == 0);
			}

			if (overwrite || this.strikeout == MonoDefaultableBoolean.Default) {
				strikeout = font.Strikeout ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.False;
				MaintainNonDefaultFlags(MonoAppearancePropFlags.FontStrikeout, false);
			}

			// Underline is set and overwrite is false, so the existing value is kept.
			if (!overwrite && this.underline != MonoDefaultableBoolean.Default)
				return;

			underline = font.Underline ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.False;
			MaintainNonDefaultFlags(MonoAppearancePropFlags.FontUnderline, false);
		}

		/// <summary>
		/// This method returns a monofont datat that is initialized from the passed in font
		/// </summary>
		/// <param name="font">font to initialize from</param>
		/// <returns>font data</returns>
		internal static MonoFontData FromFont(Font font) {
			// Every field is taken from the font. MergeFont sets the matching flags.
			MonoFontData monoFontData = new MonoFontData();
			monoFontData.MergeFont(font, true);
			return monoFontData;
		}

		/// <summary>
		/// This method compares this font data with the specified font and returns true if they are the same
		/// </summary>
		internal bool IsSameAs(Font font) {
			// for each font data setting we need to compare, basicaally check if it is the same as the passed
			// in font
			if ((font == null) ||
					(IsTrue(bold) != font.Bold) ||
							(IsTrue(italic) != font.Italic) ||
						(string.IsNullOrEmpty(name) || !string.Equals(name, font.Name, StringComparison.InvariantCultureIgnoreCase)) ||
						(sizeinpoints != font.SizeInPoints) ||
						(IsTrue(strikeout) != font.Strikeout) ||
						(IsTrue(underline) != font.Underline)) {
				return false;
			}

			return true;
		}
	}
}
