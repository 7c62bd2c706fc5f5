/*
 * A numeric text-box control that keeps a typed value in editorValue alongside the text of a Gtk
 * editor, parsing strings with FormatProvider into the type chosen by NumericType. The Value
 * setter parses and writes the box with settingText raised, so that EditorTextChanged ignores the
 * echo; it then stores the value and fires ValueChanged. Typing flows the other way through
 * EditorTextChanged. Spin buttons step by SpinIncrement against MinValue and MaxValue. Both bounds
 * default to int.MaxValue, which the Reset and ShouldSerialize members treat as unset.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Gtk;


namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	public class MonoNumericEditor : MonoNumericEditorBase
	{
		
		private NumericType					numericType;
		private bool						nullable;
		/// <summary>
		/// Starts at int.MaxValue, which stands for unset here. IsValueWithinMinMaxRange and the
		/// down button only honour it once isMinValueExplicitlySet is true.
		/// </summary>
		protected object					controlMinValue = int.MaxValue;
		/// <summary>
		/// Has no explicit-set flag, so range checks and the up button always compare against it,
		/// with int.MaxValue as the effective ceiling by default.
		/// </summary>
		protected object					controlMaxValue = int.MaxValue;
		private string						nullText = string.Empty;


		public MonoNumericEditor()
		{
			Value = 0;
			// The handler is subscribed only after these initial writes, so they never run
			// EditorTextChanged.
			editor.Text = "0";
			Font = DefaultFont;
			editor.TextChanged += EditorTextChanged;
		}

		/// <summary>
		/// Typed text that reads as a number becomes the value (the box is left as typed).
		/// </summary>
		private bool settingText;

		private void EditorTextChanged(object sender, EventArgs e)
		{
			object typed;
			try
			{
				// Leaves the value alone when the text came from the Value setter, when it matches
				// the current value's string (box "5" while editorValue is 5), or when it does not
				// parse. Parse errors such as "" or "-" surface as FormatException. Example:
				// typing "12" in Integer mode gives 12.0, then int 12, which is stored and
				// announced.
				if (settingText || editor.Text == Convert.ToString(editorValue) || !ConvertStringToNumericValue(editor.Text, out typed))
					return;
			}
			catch (FormatException)
			{
				return;
			}
			// Only editorValue changes; the box keeps exactly what the user typed.
			editorValue = typed;
			FireValueChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Mirrors the state to the inner Gtk editor before the base raises its event.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e) {
			editor.Enabled = Enabled;
			base.OnEnabledChanged(e);
		}


		
		public NumericType NumericType
		{
			get
			{
				return numericType;
			}
			set
			{
				// Changing the type does not convert editorValue or the bounds; the Value getter
				// converts on each read.
				if (numericType == value)
					return;
				numericType = value;
			}
		}
		
		public override string MaskInput
		{
			get
			{
				return base.MaskInput;
			}
			set
			{
				// Null or empty restores the default mask through ResetMaskInput instead of
				// storing an empty mask.
				if (string.IsNullOrEmpty(value))
				{
					ResetMaskInput();
				}
				else
				{
					base.MaskInput = value;
				}
			}
		}

		
		
		[BindableAttribute(BindableSupport.Yes)]
		[TypeConverter(typeof(StringConverter))]
		/// <summary>Gets or sets the value of the control.</summary>
		/// <value>A any object that is the value to associate with the MonoNumericEditor.</value>
		public object Value
		{
			get
			{
				// Outside edit mode, converts editorValue to the NumericType on every read, e.g. a
				// stored int 7 reads as 7.0 in Double mode. DBNull is overwritten with 0 in
				// editorValue itself. If conversion fails, the raw editorValue is returned.
				if (!EditorWithMask.IsInEditMode)
				{
					if (editorValue != null)
					{
						try
						{
							if (editorValue == System.DBNull.Value)
								editorValue = 0;
							if (NumericType == NumericType.Double)
								return Convert.ToDouble(editorValue);
							else if (NumericType == NumericType.Integer)
								return Convert.ToInt32(editorValue);
							else if (NumericType == NumericType.Decimal)
							{
								return Convert.ToDecimal(editorValue);
							}
						}
						catch (Exception)
						{
						}
					}
				}
				return editorValue;
			}
			set			
			{
				// In edit mode, forwards to the embedded Editor unless the change is coming from
				// it, and skips the text update and event.
				if (Editor.IsInEditMode)
				{
					if (!isProcessingEditorValueChanged)
						Editor.Value = value;
					editorValue = value;
				}
				else
				{
					if (!((value == null) && (editorValue == null)))
					{
						// Equals is type-sensitive, so replacing int 5 with double 5.0 still
						// counts as a change.
						if ((value == null) || !value.Equals(editorValue))
						{
							// Convert to numeric val
							if (value is string)
							{
								// An empty string means null only when Nullable. Otherwise it is
								// parsed, and Parse throws on "".
								if ((((string)value) == string.Empty) && Nullable)
								{
									value = null;
								}
								else
								{
									object objVal;
									if (ConvertStringToNumericValue(value as string, out objVal))
										value = objVal;
									else
										throw new InvalidCastException("LER_Exception_1");
								}
							}
							// Write value into the text box
							// If value is null, set the text as the nullText
							settingText = true;
							// settingText is raised around the write so EditorTextChanged does not
							// parse the text back. Null shows NullText when Nullable, otherwise
							// "0".
							if (value == null)
							{
								if (Nullable)
									editor.Text = NullText;
								else
									editor.Text = "0";
							}
							else
								editor.Text = value.ToString();
							settingText = false;
							// Change editorValue
							editorValue = value;
							selectAllInGotFocus = true;
							// Raise onvalueChanged event
							if (!Editor.IsInEditMode)
								FireValueChanged(new EventArgs());
							else if (!isProcessingEditorValueChanged)
								Editor.Value = editorValue;
						}
					}
				}
			}
		}
		
		
		[TypeConverter(typeof(StringConverter))]
		public object MinValue
		{
			get
			{
				return controlMinValue;
			}
			set
			{
				// The comparison is by reference on objects, so an equal boxed number is still
				// reassigned. Any assignment, even an unchanged one, marks the minimum as
				// explicitly set.
				if (value != controlMinValue)
				{
					if (value is string)
					{
						object objVal;
						if (ConvertStringToNumericValue(value as string, out objVal))
							value = objVal;
						else
							throw new InvalidCastException("LER_Exception_2");
					}
					controlMinValue = value;
				}
				isMinValueExplicitlySet = true;
			}
		}
		
		
		[TypeConverter(typeof(StringConverter))]
		public object MaxValue
		{
			get
			{
				return controlMaxValue;
			}
			set
			{
				if (value == controlMaxValue)
					return;
				if (value is string)
				{
					object objVal;
					if (ConvertStringToNumericValue(value as string, out objVal))
						value = objVal;
					else
						throw new InvalidCastException("LER_Exception_3");
				}
				controlMaxValue = value;
			}
		}
		
		
		
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Nullable
		{
			get
			{
				return nullable;
			}
			set
			{
				if (value == nullable)
					return;
				nullable = value;
				// Turning Nullable off while the value is null or DBNull replaces it with 0 if 0
				// is in range, else with MinValue. Example: explicit Min 5, Max 10 gives Value 5.
				if (!nullable)
					if ((editorValue == null) || (editorValue == System.DBNull.Value))
						Value = IsValueWithinMinMaxRange(0) ? 0 : MinValue;
			}
		}

		
		
		public string NullText
		{
			get
			{
				return nullText;
			}
			set
			{
				if (value == nullText)
					return;
				nullText = value;
			}
		}
		
		
		[TypeConverter(typeof(StringConverter))]
		[DefaultValue(null)]
		public object SpinIncrement
		{
			get
			{
				// Stored on the editor from GetEditor rather than in this class.
				return GetEditor().SpinIncrement;
			}
			set
			{
				MonoEditorWithMask editor = GetEditor();
				if (value == editor.SpinIncrement)
					return;
				if (value is string)
				{
					// Empty string clears the increment to null. The value is also copied to
					// EditorCopy when an external editor exists, keeping both in step.
					if ((((string)value) == string.Empty))
					{
						value = null;
					}
					else
					{
						object objVal;
						if (ConvertStringToNumericValue(value as string, out objVal))
							value = objVal;
						else
							throw new InvalidCastException("LER_Exception_4");
					}
				}
				editor.SpinIncrement = value;
				if (this.HasExternalEditor)
					EditorCopy.SpinIncrement = value;
			}
		}
		
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetNumericType()
		{
			numericType = NumericType.Integer;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetValue()
		{
			Value = 0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMinValue()
		{
			// Clearing the flag makes range checks fall back to double.MinValue as the lower
			// bound.
			controlMinValue = int.MaxValue;
			isMinValueExplicitlySet = false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMaxValue()
		{
			controlMaxValue = int.MaxValue;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetNullable()
		{
			nullable = false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetNullText()
		{
			nullText = string.Empty;
		}

		protected bool ShouldSerializeNumericType()
		{
			return !(numericType == NumericType.Integer);
		}
		
		protected bool ShouldSerializeValue()
		{
			// Value is written unconditionally.
			return true;
		}
		
		protected bool ShouldSerializeMinValue()
		{
			// Serializes MinValue only when it differs from the int.MaxValue sentinel, compared in
			// the current numeric type. Example: Integer mode with min 0 is serialized, with
			// int.MaxValue it is not.
			int controlMinValueInt32 = NumericType == NumericType.Integer ? Convert.ToInt32(controlMinValue, FormatProvider) : 0;
			if (NumericType == NumericType.Integer)
				return controlMinValueInt32 != int.MaxValue;
			else if (NumericType == NumericType.Double)
			{
				int controlMinValueDouble = Convert.ToInt32(int.MaxValue, FormatProvider);
				return Convert.ToDouble(controlMinValue, FormatProvider) != controlMinValueDouble;
			}
			else if (NumericType == NumericType.Decimal)
				return Convert.ToDecimal(int.MaxValue, FormatProvider) != Convert.ToDecimal(controlMinValue, FormatProvider);
			else
				return true;
		}
		
		protected bool ShouldSerializeMaxValue()
		{
			// Same sentinel test as ShouldSerializeMinValue, applied to MaxValue.
			int controlMaxValueInt32 = NumericType == NumericType.Integer ? Convert.ToInt32(controlMaxValue, FormatProvider) : 0;
			if (NumericType == NumericType.Integer)
				return controlMaxValueInt32 != int.MaxValue;
			else if (NumericType == NumericType.Double)
			{
				int controlMinValueDouble = Convert.ToInt32(int.MaxValue, FormatProvider);
				return Convert.ToDouble(controlMaxValue, FormatProvider) != controlMinValueDouble;
			}
			else if (NumericType == NumericType.Decimal)
				return Convert.ToDecimal(int.MaxValue, FormatProvider) != Convert.ToDecimal(controlMaxValue, FormatProvider);
			else
				return true;
		}
		
		protected bool ShouldSerializeNullable()
		{
			return nullable;
		}
		protected bool ShouldSerializeNullText()
		{
			return nullText != string.Empty;
		}
		
		protected internal override bool ConvertStringToNumericValue(string stringVal, out object objectValue)
		{
			// Decimal mode parses as decimal; the other modes parse as double. Integer mode then
			// converts through ChangeType, which rounds to even: "7.6" gives 8, "2.5" gives 2. A
			// bad string throws from Parse rather than returning false.
			objectValue = NumericType == NumericType.Decimal ?
				(object)Decimal.Parse(stringVal, FormatProvider) :
				(object)Double.Parse(stringVal, FormatProvider);
			if (NumericType == NumericType.Integer)
				objectValue = Convert.ChangeType(objectValue, typeof(int));
			return objectValue != null;
		}

		protected internal override bool IsValueWithinMinMaxRange(object val)
		{
			// Null and DBNull count as in range. Other values are compared as doubles, with
			// double.MinValue as the floor unless a minimum was set. Example: no min, max 100
			// means 150 fails and -1e9 passes.
			if ((val == null) || (val == System.DBNull.Value) && (val.GetType() != typeof(int)) && (val.GetType() != typeof(Double)))
				return true;
			else
			{
				double minVal = isMinValueExplicitlySet ? Convert.ToDouble(InternalMinValue, FormatProvider) : double.MinValue;
				double maxVal = Convert.ToDouble(InternalMaxValue, FormatProvider);
				double valDouble = Convert.ToDouble(val, FormatProvider);
				IComparable minValIComparable = (IComparable)minVal;
				IComparable maxValIComparable = (IComparable)maxVal;
				IComparable valIComparable = (IComparable)valDouble;
				return (valIComparable.CompareTo(minValIComparable) >= 0) && (valIComparable.CompareTo(maxValIComparable) <= 0);
			}
		}
		
		protected internal override void CreateEmbeddableEditorOwner()
		{
		}

		/// <summary>
		/// Treats null or non-IComparable arguments as equal (0).
		/// </summary>
		internal int CompareValues(object arg1, object arg2)
		{
			IComparable obj1 = arg1 as IComparable;
			IComparable obj2 = arg2 as IComparable;
			if (obj1 == null || obj2 == null)
				return 0;
			return obj1.CompareTo(obj2);
		}

		protected internal override bool GetNullable()
		{
			return Nullable;
		}
			
		protected internal override string GetNullText()
		{
			return NullText;
		}
		
		protected internal override object GetValue()
		{
			return Value;
		}

		/// <summary>
		/// Steps down only when no minimum is set or the result stays strictly above MinValue, so
		/// landing exactly on the minimum is refused. Example: Integer mode, Min 0, value 3,
		/// increment 3 gives 0, which is not &gt; 0, so the value stays 3.
		/// </summary>
		protected override void editor_DownButtonClicked(object sender, EventArgs e)
		{
			if (NumericType == NumericType.Double)
			{
				if (!isMinValueExplicitlySet || Convert.ToDouble(Value) - Convert.ToDouble(SpinIncrement) > Convert.ToDouble(MinValue))
					Value = Convert.ToDouble(editorValue) - Convert.ToDouble(SpinIncrement);
			}
			if (NumericType == NumericType.Integer)
			{
				if (!isMinValueExplicitlySet || Convert.ToInt32(Value) - Convert.ToInt32(SpinIncrement) > Convert.ToInt32(MinValue))
					Value = Convert.ToInt32(editorValue) - Convert.ToInt32(SpinIncrement);
			}
			if (NumericType == NumericType.Decimal)
			{
				if (!isMinValueExplicitlySet || Convert.ToDecimal(Value) - Convert.ToDecimal(SpinIncrement) > Convert.ToDecimal(MinValue))
					Value = Convert.ToDecimal(editorValue) - Convert.ToDecimal(SpinIncrement);
			}
		}
		
		/// <summary>
		/// The result must be strictly below MaxValue. Example: Max 10, value 8, increment 2 gives
		/// 10, which is not &lt; 10, so the value stays 8.
		/// </summary>
		protected override void editor_UpButtonClicked(object sender, EventArgs e)
		{
			if (NumericType == NumericType.Double)
			{
				if (Convert.ToDouble(Value) + Convert.ToDouble(SpinIncrement) < Convert.ToDouble(MaxValue))
					Value = Convert.ToDouble(Value) + Convert.ToDouble(SpinIncrement);
			}
			if (NumericType == NumericType.Integer)
			{
				if (Convert.ToInt32(Value) + Convert.ToInt32(SpinIncrement) < Convert.ToInt32(MaxValue))
					Value = Convert.ToInt32(Value) + Convert.ToInt32(SpinIncrement);
			}
			if (NumericType == NumericType.Decimal)
			{
				if (Convert.ToDecimal(Value) + Convert.ToDecimal(SpinIncrement) < Convert.ToDecimal(MaxValue))
					Value = Convert.ToDecimal(Value) + Convert.ToDecimal(SpinIncrement);
			}
		}
		
		protected internal override object Owner
		{
			get
			{
				return null;
			}
		}
		
		/// <summary>
		/// Routes through Value, so the base class gets the same parsing, text update and event.
		/// </summary>
		protected internal override object InternalValue
		{
			get
			{
				return Value;
			}
			set
			{
				Value = value;
			}
		}
		
		protected internal override object InternalMinValue
		{
			get
			{
				return MinValue;
			}
		}
		
		protected internal override object InternalMaxValue
		{
			get
			{
				return MaxValue;
			}
		}
		
		/// <summary>
		/// The constructor assigns DefaultFont, so this setter also runs at creation.
		/// </summary>
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				((Gtk.Widget) editor).ModifyFont(FontUtils.WinFontToMonoFont(value));
				base.Font = value;
			}
		}
	}
}
