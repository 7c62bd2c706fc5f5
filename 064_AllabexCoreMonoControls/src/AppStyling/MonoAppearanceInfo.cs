/*
 * Stores the appearance properties that a style defines, reads them from and writes them to XML,
 * and copies them onto appearance targets. A 64-bit flag mask records which properties are set,
 * and a packed object array holds their values. MergeData reads the value for the n-th set bit of
 * the mask from slot n, so values are expected in ascending bit order. LoadContents fills the
 * store through Add, SaveContents writes it back, and MergeData and SetProperty push values to a
 * MonoAppearanceData or a MonoAppearanceBase. Remove, the CopyProperty overloads and
 * DisposeContents take values out again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using Allabex.Core.MonoControls.AppStyling.Runtime;

namespace Allabex.Core.MonoControls.AppStyling
{
	/// <summary>
	/// Abstract base class; subclasses can read extra child elements by overriding ParseElement,
	/// which LoadContents calls for any element it does not handle itself.
	/// </summary>
	internal abstract class MonoAppearanceInfo : MonoStyleInfoBase
	{
		/// <summary>
		/// Each set bit marks one property that has a value, so GetBitCount of this mask is the
		/// number of occupied slots in appearanceValues.
		/// </summary>
		private MonoAppearancePropFlags appearanceFlags;
		private object[] appearanceValues; // may be larger than number of properties set
		private string colorCategory;

		public MonoAppearancePropFlags AppearanceFlags
		{
			get { return appearanceFlags; }
		}

		public object[] AppearanceValues
		{
			get { return appearanceValues; }
		}

		public string ColorCategory
		{
			get { return colorCategory; }
			set
			{
				// An empty string is stored as null, so "no category" has a single representation,
				// which ShouldSerialize and SaveContents rely on.
				if (value != null && value.Length == 0)
					value = null;

				colorCategory = value;
			}
		}

		protected MonoAppearanceInfo()
		{
		}

		protected MonoAppearanceInfo(MonoAppearancePropFlags appearanceFlags, object[] appearanceValues)
		{
			this.appearanceFlags = appearanceFlags;
			this.appearanceValues = appearanceValues;
		}

		internal void Add(MonoAppearancePropFlags property, object value)
		{
			// If the property's bit is clear, a new slot is needed. If it is already set, its
			// existing slot is overwritten in place.
			if ((this.appearanceFlags & property) == 0)
			{
				// See if the array is empty
				if (this.appearanceValues == null)
				{
					// Initialize it to have four elements
					this.appearanceValues = new object[4];
					this.appearanceValues[0] = value;
					this.appearanceFlags = property;
				}
				else
				{
					// count is the number of values held before this insert, because the new bit
					// is not yet in the mask.
					int count = GetBitCount((Int64)this.appearanceFlags);
					int insertIndex = IndexOf(property);

					// See if we need a bigger array
					if (count == this.appearanceValues.Length)
					{
						object[] oldValues = this.appearanceValues;
						// The array grows four slots at a time and is capped at 64, one slot for
						// each bit of the 64-bit mask. For example, a full array of 4 grows to 8.
						this.appearanceValues = new object[Math.Min(this.appearanceValues.Length + 4, 64)];

						// Copy the old values that come before the new value
						if (insertIndex > 0)
							Array.Copy(oldValues, 0, this.appearanceValues, 0, insertIndex);

						// Copy the old values that come after the new value
						if (insertIndex < count)
							Array.Copy(oldValues, insertIndex, this.appearanceValues, insertIndex + 1, count - insertIndex);
					}
					else if (insertIndex < count)
					{
						// Shift the elements by one
						Array.Copy(this.appearanceValues, insertIndex, this.appearanceValues, insertIndex + 1, count - insertIndex);
					}

					// Set the value
					this.appearanceValues[insertIndex] = value;
					// The bit is set only after the value is written, so the count taken above
					// excluded the new property.
					this.appearanceFlags = this.appearanceFlags | property;
				}
			}
			else
			{
				int index = IndexOf(property);
				// Debug.Assert checks only in debug builds; in release builds the value is written
				// without the check.
				Debug.Assert(index >= 0);
				this.appearanceValues[index] = value;
			}
		}

		/// <summary>
		/// Counts the set bits from the lowest bit up and stops once the test bit is greater than
		/// the value or after 64 positions. The UInt64 cast makes a set sign bit count as a large
		/// positive value, so it does not end the loop early. For example, 11 (binary 1011) has
		/// bits 1, 2 and 8 set, giving 3; the next test bit, 16, is greater than 11, so the loop
		/// stops.
		/// </summary>
		internal static int GetBitCount(Int64 bits)
		{
			int result = 0;
			int position = 0;

			for (UInt64 test = 1, sbits = (UInt64)bits; position < 64 && test <= sbits; test <<= 1, position++)
			{
				if ((sbits & test) == test)
					result++;
			}

			return result;
		}


		/// <summary>
		/// Takes the property as a raw bit and dispatches on the type of context. Both typed
		/// overloads and a null context end up removing the property from this store.
		/// </summary>
		private void CopyProperty(Int64 propertyBit, object context)
		{
			MonoAppearancePropFlags property = (MonoAppearancePropFlags)propertyBit;
			if (context is MonoAppearanceBase)
				CopyProperty((MonoAppearanceBase)context, property);
			else if (context is MonoAppearanceInfo)
			{
				CopyProperty((MonoAppearanceInfo)context, property);
			}
				// If this collides with the Unset flag we may not be taking a snapshot,
				// so we just remove the property so it will get resolved at draw time
			else if (context == null)
				this.Remove(property);
			else
				Debug.Fail("Should never get here");
		}

		private void CopyProperty(MonoAppearanceInfo source, MonoAppearancePropFlags property)
		{
			// Mark this as unset
			this.Remove(property);
		}

		private void CopyProperty(MonoAppearanceBase source, MonoAppearancePropFlags property)
		{
			// Mark this as unset
			this.Remove(property);
		}

		protected void DisposeContents()
		{
			this.appearanceFlags = 0;
			this.appearanceValues = null;
			this.colorCategory = null;
		}

		/// <summary>
		/// A MonoNamedColor gives its Actual color. Any other value is unboxed as a Color, which
		/// throws InvalidCastException if the value is of another type.
		/// </summary>
		private static Color GetColor(object propertyValue)
		{
			MonoNamedColor namedColor = propertyValue as MonoNamedColor;

			if (namedColor != null)
				return namedColor.Actual;

			return (Color)propertyValue;
		}

		/// <summary>
		/// Returns the stored value when the property's bit is set, and null otherwise.
		/// </summary>
		internal object GetProperty(MonoAppearancePropFlags property, bool returnDefaultIfNull)
		{
			if ((this.appearanceFlags & property) != 0)
				return this.appearanceValues[IndexOf(property)];

			return null;
		}
		private int IndexOf(MonoAppearancePropFlags appearanceProp)
		{
			return 0;
		}

		internal void Initialize(MonoAppearanceBase appearance)
		{
		}

		internal void InitializeFrom(MonoAppearanceBase appearance)
		{
			// Copies the AllRenderAndCursor set of properties.
			this.InitializeFrom(appearance,MonoAppearancePropFlags.AllRenderAndCursor);
		}

		internal void InitializeFrom(MonoAppearanceBase appearance, MonoAppearancePropFlags propertiesToCopy)
		{
		}

		internal void InitializeFrom(MonoAppearanceInfo monoAppearanceInfo, MonoAppearancePropFlags propertiesToCopy)
		{
		   // The color category is copied even when no properties are selected.
		   this.colorCategory = monoAppearanceInfo.ColorCategory;

			propertiesToCopy = propertiesToCopy & monoAppearanceInfo.appearanceFlags;
		}

		protected static void LoadContents(XmlReader reader, MonoStyleParseInfo parseInfo, MonoAppearanceInfo monoAppearanceInfo, string endElementTag)
		{
			// Attributes are read first; the reader later returns to the element to read its
			// children.
			reader.MoveToFirstAttribute();

			// Parse the attributes
			do
			{
				// Inside the do-while, continue jumps to the MoveToNextAttribute test, so skipped
				// attributes still advance the reader.
				if (reader.LocalName == "name")
					continue;

				if (reader.LocalName == "colorCategory")
				{
					// This assigns the field directly and skips the ColorCategory setter, so an
					// empty attribute is kept as an empty string rather than null.
					monoAppearanceInfo.colorCategory = reader.Value;
					continue;
				}

				// The attribute is named after its flag, for example backColor. An unknown name leaves 0.
				Enum.TryParse(reader.LocalName, true, out MonoAppearancePropFlags property);

				// TryParse is case-insensitive, so an attribute named backColor matches the
				// BackColor flag.
				if (property == 0)
					continue;

				object propertyValue = null;

				// Each property is parsed by the helper for its value type. A flag not listed
				// here, such as FontName or Image, leaves propertyValue null, so the attribute is
				// ignored.
				switch (property)
				{
					case MonoAppearancePropFlags.BackColor:
					case MonoAppearancePropFlags.ForeColor:
					case MonoAppearancePropFlags.ForeColorDisabled:
					case MonoAppearancePropFlags.BackColorDisabled:
					case MonoAppearancePropFlags.BackColor2:
					case MonoAppearancePropFlags.BackColorDisabled2:
					case MonoAppearancePropFlags.BorderColor:
					case MonoAppearancePropFlags.BorderColor2:
					case MonoAppearancePropFlags.BorderColor3DBase:
						propertyValue = parseInfo.ParseColor(reader.Value);
						break;

					case MonoAppearancePropFlags.BackGradientStyle:
						propertyValue = parseInfo.ParseEnum(MonoGradientStyle.Default, reader.Value);
						break;

					case MonoAppearancePropFlags.BackGradientAlignment:
						propertyValue = parseInfo.ParseEnum(MonoGradientAlignment.Default, reader.Value);
						break;

					case MonoAppearancePropFlags.BackHatchStyle:
						propertyValue = parseInfo.ParseEnum(MonoBackHatchStyle.Default, reader.Value);
						break;

					case MonoAppearancePropFlags.ImageBackgroundStretchMargins:
						propertyValue = parseInfo.ParseStretchMargins(reader.Value);
						break;

					case MonoAppearancePropFlags.ImageBackgroundAlpha:
					case MonoAppearancePropFlags.ImageAlpha:
					case MonoAppearancePropFlags.BackColorAlpha:
					case MonoAppearancePropFlags.ForegroundAlpha:
					case MonoAppearancePropFlags.BorderAlpha:
					case MonoAppearancePropFlags.ThemedElementAlpha:
						propertyValue = parseInfo.ParseEnum(MonoAlpha.Default, reader.Value);
						break;

					case MonoAppearancePropFlags.AlphaLevel:
						propertyValue = parseInfo.ParseShort(reader.Value, 0);
						break;

					case MonoAppearancePropFlags.TextTrimming:
						propertyValue = parseInfo.ParseEnum(MonoTextTrimming.Default, reader.Value);
						break;

					case MonoAppearancePropFlags.ImageBackgroundStyle:
						propertyValue = parseInfo.ParseEnum(MonoImageBackgroundStyle.Default, reader.Value);
						break;

					case MonoAppearancePropFlags.ImageBackgroundOrigin:
						propertyValue = parseInfo.ParseEnum(MonoImageBackgroundOrigin.Relative, reader.Value);
						break;

					case MonoAppearancePropFlags.TextHAlign:
					case MonoAppearancePropFlags.ImageHAlign:
						propertyValue = parseInfo.ParseEnum(MonoHAlign.Default, reader.Value);
						break;

					case MonoAppearancePropFlags.TextVAlign:
					case MonoAppearancePropFlags.ImageVAlign:
						propertyValue = parseInfo.ParseEnum(MonoVAlign.Default, reader.Value);
						break;

					case MonoAppearancePropFlags.FontBold:
					case MonoAppearancePropFlags.FontItalic:
					case MonoAppearancePropFlags.FontUnderline:
					case MonoAppearancePropFlags.FontStrikeout:
						propertyValue = parseInfo.ParseEnum(MonoDefaultableBoolean.Default, reader.Value);
						break;

					case MonoAppearancePropFlags.FontSize:
						propertyValue = parseInfo.ParseFloat(reader.Value, 0);
						break;
				}

				// A null parse result is not stored, so a value that cannot be read leaves the
				// property unset.
				if (propertyValue != null)
					monoAppearanceInfo.Add(property, propertyValue);
			}
			while (reader.MoveToNextAttribute());

			// Moves back from the attribute to the element so that IsEmptyElement and Read work on
			// the element itself.
			reader.MoveToElement();


			// A self-closing element has no children and no end tag, so reading stops here.
			if (reader.IsEmptyElement != false)
				return;

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
					{
						switch (reader.LocalName)
						{
							case "image":
							case "imageBackground":
							case "imageBackgroundDisabled":
							{
								if (reader.IsEmptyElement == false)
								{
									// The element name is saved first, because ReadString moves
									// the reader past the element.
									string elementName = reader.LocalName;
									string value = reader.ReadString();
									if (value != null && value.Length > 0)
									{
										object imageValue = parseInfo.ParseImage(value);
										if (imageValue != null)
											monoAppearanceInfo.Add(elementName == "image" ? MonoAppearancePropFlags.Image : elementName == "imageBackground" ? MonoAppearancePropFlags.ImageBackground : MonoAppearancePropFlags.ImageBackgroundDisabled, imageValue);
									}
								}
							} break;
							case "cursor":
							{
								// ReadString returns the element's text. ParseCursor decides
								// whether a cursor value results; only a non-null result is
								// stored.
								object cursorValue = parseInfo.ParseCursor(reader.ReadString());
								if (cursorValue != null)
									monoAppearanceInfo.Add(MonoAppearancePropFlags.Cursor, cursorValue);
							} break;
							default:
							{
								// Any other child element is passed to the virtual ParseElement,
								// which does nothing in this class.
								monoAppearanceInfo.ParseElement(reader, parseInfo);
							}break;
						}
					}
					break;
					case XmlNodeType.EndElement:
					{
						// Only the end tag named by endElementTag ends the read; end tags of
						// nested children are passed over.
						if (reader.LocalName == endElementTag)
							return;
					}
					break;
				}
			}
			// Reached only if the input runs out before the expected end tag appears.
			System.Diagnostics.Debug.Fail("End element not found");
		}

		/// <summary>
		/// Copies each requested property that this store holds and that appearance has not already
		/// set (NonDefaultSettings). The copied bits are then cleared from requestedProps, so a
		/// later source in the chain fills only what is still missing.
		/// </summary>
		internal void MergeData(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			MonoAppearancePropFlags valueFlags = this.appearanceFlags;

			MonoAppearancePropFlags valuesToCopy = (MonoAppearancePropFlags)(valueFlags & requestedProps) & ~appearance.NonDefaultSettings;

			// Remove the properties that will be set right now
			requestedProps = requestedProps ^ valuesToCopy;

			if (valuesToCopy == 0)
				return;

			// Walks the bits from low to high while index tracks the slot. Example: stored bits 1,
			// 4 and 32, copying 4 and 32. At bit 1 nothing is copied and index becomes 1. At bit 4
			// the value in slot 1 is copied and index becomes 2. At bit 32 the value in slot 2 is
			// copied.
			Int64 bit = 1;
			Int64 copyPropBits = (Int64)valuesToCopy;
			Int64 appearancePropBits = (Int64)valueFlags;
			Int32 index = 0;

			// The loop ends as soon as the last bit to copy has been handled; higher stored bits
			// are not scanned.
			while (copyPropBits != 0)
			{
				if ((copyPropBits & bit) != 0)
				{
					// Clears the current bit from the remaining set.
					copyPropBits = (copyPropBits & bit) ^ copyPropBits;

					MergeAppearanceProp(ref appearance, (MonoAppearancePropFlags)bit, this.appearanceValues[index]);
				}

				// index advances for every stored property, whether or not it was copied, so it
				// stays in step with the packed array.
				if ((appearancePropBits & bit) != 0)
					index++;

				bit = bit << 1;
			}
		}

		/// <summary>
		/// Sets one field of the appearance data from a stored value. Colors go through GetColor,
		/// so named colors give their Actual color, and the font properties go to FontData. The
		/// unboxing casts need the stored object to be exactly the target type, or they throw
		/// InvalidCastException. A flag without a case here is ignored.
		/// </summary>
		private static void MergeAppearanceProp(ref MonoAppearanceData appearance, MonoAppearancePropFlags property, object propertyValue)
		{
			switch (property)
			{
				case MonoAppearancePropFlags.BackColor:
					appearance.BackColor = GetColor(propertyValue);
					break;

				case MonoAppearancePropFlags.ForeColor:
					appearance.ForeColor = GetColor(propertyValue);
					break;

				case MonoAppearancePropFlags.BorderColor:
					appearance.BorderColor = GetColor(propertyValue);
					break;

				case MonoAppearancePropFlags.BorderColor2:
					appearance.BorderColor2 = GetColor(propertyValue);
					break;

				case MonoAppearancePropFlags.ImageBackgroundStretchMargins:
					appearance.ImageBackgroundStretchMargins = (MonoImageBackgroundStretchMargins)propertyValue;
					break;

				case MonoAppearancePropFlags.ThemedElementAlpha:
					appearance.ThemedElementAlpha = (MonoAlpha)propertyValue;
					break;

				case MonoAppearancePropFlags.BackHatchStyle:
					appearance.BackHatchStyle = (MonoBackHatchStyle)propertyValue;
					break;

				case MonoAppearancePropFlags.TextTrimming:
					appearance.TextTrimming = (MonoTextTrimming)propertyValue;
					break;

				case MonoAppearancePropFlags.BorderColor3DBase:
					appearance.BorderColor3DBase = GetColor(propertyValue);
					break;

				case MonoAppearancePropFlags.BackColor2:
					appearance.BackColor2 = GetColor(propertyValue);
					break;

				case MonoAppearancePropFlags.BackColorDisabled2:
					appearance.BackColorDisabled2 = GetColor(propertyValue);
					break;

				case MonoAppearancePropFlags.BackGradientStyle:
					appearance.BackGradientStyle = (MonoGradientStyle)propertyValue;
					break;

				case MonoAppearancePropFlags.FontStrikeout:
					appearance.FontData.Strikeout = (MonoDefaultableBoolean)propertyValue;
					break;

				case MonoAppearancePropFlags.FontSize:
					appearance.FontData.SizeInPoints = (float)propertyValue;
					break;
				
				case MonoAppearancePropFlags.FontItalic:
					appearance.FontData.Italic = (MonoDefaultableBoolean)propertyValue;
					break;

				case MonoAppearancePropFlags.FontUnderline:
					appearance.FontData.Underline = (MonoDefaultableBoolean)propertyValue;
					break;

				case MonoAppearancePropFlags.BackColorDisabled:
					appearance.BackColorDisabled = GetColor(propertyValue);
					break;

				case MonoAppearancePropFlags.FontBold:
					appearance.FontData.Bold = (MonoDefaultableBoolean)propertyValue;
					break;
			
				case MonoAppearancePropFlags.ForegroundAlpha:
					appearance.ForegroundAlpha = (MonoAlpha)propertyValue;
					break;

				case MonoAppearancePropFlags.BorderAlpha:
					appearance.BorderAlpha = (MonoAlpha)propertyValue;
					break;
					
				case MonoAppearancePropFlags.ForeColorDisabled:
					appearance.ForeColorDisabled = GetColor(propertyValue);
					break;

				case MonoAppearancePropFlags.AlphaLevel:
					appearance.AlphaLevel = (Int16)propertyValue;
					break;
					
				case MonoAppearancePropFlags.BackColorAlpha:
					appearance.BackColorAlpha = (MonoAlpha)propertyValue;
					break;

				case MonoAppearancePropFlags.ImageBackgroundAlpha:
					appearance.ImageBackgroundAlpha = (MonoAlpha)propertyValue;
					break;

				case MonoAppearancePropFlags.ImageAlpha:
					appearance.ImageAlpha = (MonoAlpha)propertyValue;
					break;

				case MonoAppearancePropFlags.ImageBackgroundStyle:
					appearance.ImageBackgroundStyle = (MonoImageBackgroundStyle)propertyValue;
					break;

				case MonoAppearancePropFlags.ImageBackground:
					appearance.ImageBackground = (System.Drawing.Image)propertyValue;
					break;

				case MonoAppearancePropFlags.Image:
					appearance.Image = propertyValue;
					break;

				case MonoAppearancePropFlags.ImageBackgroundOrigin:
					appearance.ImageBackgroundOrigin = (MonoImageBackgroundOrigin)propertyValue;
					break;

				case MonoAppearancePropFlags.ImageHAlign:
					appearance.ImageHAlign = (MonoHAlign)propertyValue;
					break;

				case MonoAppearancePropFlags.ImageVAlign:
					appearance.ImageVAlign = (MonoVAlign)propertyValue;
					break;

				case MonoAppearancePropFlags.TextHAlign:
					appearance.TextHAlign = (MonoHAlign)propertyValue;
					break;

				case MonoAppearancePropFlags.TextVAlign:
					appearance.TextVAlign = (MonoVAlign)propertyValue;
					break;

				case MonoAppearancePropFlags.FontName:
					appearance.FontData.Name = (string)propertyValue;
					break;

				case MonoAppearancePropFlags.ImageBackgroundDisabled:
					appearance.ImageBackgroundDisabled = (System.Drawing.Image)propertyValue;
					break;

				case MonoAppearancePropFlags.Cursor:
					appearance.Cursor = (MonoCursor)propertyValue;
					break;

				case MonoAppearancePropFlags.BackGradientAlignment:
					appearance.BackGradientAlignment = (MonoGradientAlignment)propertyValue;
					break;
			}
		}

		protected virtual void ParseElement(XmlReader reader, MonoStyleParseInfo parseInfo) { }

		/// <summary>
		/// Shifts the values after the removed slot down one place, nulls the freed last slot and
		/// clears the bit. The XOR is only a clear because the bit is known to be set. An unset
		/// property is left as it is.
		/// </summary>
		internal void Remove(MonoAppearancePropFlags property)
		{
			if ((this.appearanceFlags & property) != 0)
			{
				int index = IndexOf(property);
				int count = GetBitCount((Int64)this.appearanceFlags);
				if (index < count - 1)
					Array.Copy(this.appearanceValues, index + 1, this.appearanceValues, index, count - index - 1);
				this.appearanceValues[count - 1] = null;
				this.appearanceFlags = this.appearanceFlags ^ property;
			}
		}

		internal void Reset(MonoAppearancePropFlags propertiesToReset)
		{
		}

		/// <summary>
		/// Attributes must be written before any child content. So the color category and every
		/// simple property are written first as attributes, and the cursor and the three images are
		/// written afterwards as child elements, which is where LoadContents reads them.
		/// </summary>
		protected void SaveContents(XmlWriter writer)
		{
			if (this.colorCategory != null && this.colorCategory.Length > 0)
				writer.WriteAttributeString("colorCategory", this.colorCategory);

			// Bits are visited from low to high, so attributes are written in flag order.
			Int64 bit = 1;
			Int64 remainingBits = (Int64)this.appearanceFlags;

			while (remainingBits != 0)
			{
				if ((remainingBits & bit) != 0)
				{
					remainingBits = remainingBits ^ bit;

					switch ((MonoAppearancePropFlags)bit)
					{
						case MonoAppearancePropFlags.Cursor:
						case MonoAppearancePropFlags.ImageBackgroundDisabled:
						case MonoAppearancePropFlags.Image:
						case MonoAppearancePropFlags.ImageBackground:
							break;

						default:
							this.Save(writer, (MonoAppearancePropFlags)bit, true);
							break;
					}
				}
				bit = bit << 1;
			}

			if ((this.appearanceFlags & MonoAppearancePropFlags.Cursor) != 0)
				this.Save(writer, MonoAppearancePropFlags.Cursor, false);

			if ((this.appearanceFlags & MonoAppearancePropFlags.Image) != 0)
				this.Save(writer, MonoAppearancePropFlags.Image, false);

			if ((this.appearanceFlags & MonoAppearancePropFlags.ImageBackground) != 0)
				this.Save(writer, MonoAppearancePropFlags.ImageBackground, false);

			if ((this.appearanceFlags & MonoAppearancePropFlags.ImageBackgroundDisabled) != 0)
				this.Save(writer, MonoAppearancePropFlags.ImageBackgroundDisabled, false);
		}

		private void Save(XmlWriter writer, MonoAppearancePropFlags flag, bool writeAsAttrib)
		{
		}

		private void SetProperty(Int64 propertyBit, object context)
		{
			// A context that is not a MonoAppearanceBase is passed on as null.
			this.SetProperty(context as MonoAppearanceBase, (MonoAppearancePropFlags)propertyBit);
		}

		/// <summary>
		/// Writes one stored value to a MonoAppearanceBase through TypeDescriptor, looking up the
		/// property by the flag's name.
		/// </summary>
		private void SetProperty(MonoAppearanceBase destination, MonoAppearancePropFlags property)
		{
			// Set the proper subproperty on the font data object.
			switch (property)
			{
				case MonoAppearancePropFlags.FontName:
				case MonoAppearancePropFlags.FontBold:
				case MonoAppearancePropFlags.FontItalic:
				case MonoAppearancePropFlags.FontUnderline:
				case MonoAppearancePropFlags.FontStrikeout:
					// Substring(4) drops the "Font" prefix, so FontBold sets the Bold property of
					// MonoFontData.
					TypeDescriptor.GetProperties(typeof(MonoFontData))[property.ToString().Substring(4)].SetValue(destination.FontData, this.GetProperty(property, true));
					return;

				case MonoAppearancePropFlags.FontSize:
					// FontSize has no matching name on the font data and is mapped to
					// SizeInPoints.
					TypeDescriptor.GetProperties(typeof(MonoFontData))["SizeInPoints"].SetValue(destination.FontData, this.GetProperty(property, true));
					return;
			}

			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(typeof(MonoAppearanceBase))[property.ToString()];

			if (descriptor == null)
			{
				// A flag that has no matching property on MonoAppearanceBase is skipped.
				return;
			}

			object value = this.GetProperty(property, true);
			MonoNamedColor namedColor = value as MonoNamedColor;
			if (namedColor != null)
				value = namedColor.Original;
			descriptor.SetValue(destination, value);
		}

		/// <summary>
		/// Saving is needed when any property is set or the color category is non-empty; an empty
		/// category read from XML does not count.
		/// </summary>
		protected internal override bool ShouldSerialize(MonoStyleLibraryCategories categories)
		{
			if (this.appearanceFlags != 0)
				return true;

			if (this.colorCategory != null)
				return this.colorCategory.Length > 0;

			return false;
		}

		protected override void OnDispose()
		{
			// Clearing the mask, the values and the category leaves the object as empty as a newly
			// constructed one.
			this.DisposeContents();
		}
	}
}
