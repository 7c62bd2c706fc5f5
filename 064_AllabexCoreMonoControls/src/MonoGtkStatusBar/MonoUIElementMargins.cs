/*
 * Holds four side margins for a status-bar element, each at least -1 and defaulting to -1. Each
 * property setter ignores an unchanged value, rejects anything below -1 and raises a
 * property-change notification with its own id. The operators grow or shrink a Rectangle by the
 * margins, and a null margins leaves the rectangle unchanged. The nested converter lets a designer
 * write an instance out as a call to the four-int constructor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Reflection;

using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoGtkStatusBar
{
	[TypeConverter(typeof(MonoUIElementMargins.UIElementMarginsTypeConverter))]
	public class MonoUIElementMargins : SubObjectBase, ICloneable
	{
		/// <summary>
		/// -1 is both the default and the lowest value that the constructor and the setters accept.
		/// </summary>
		int left = -1;
		int top = -1;
		int right = -1;
		int bottom = -1;

		#region Constructors

		public MonoUIElementMargins() { }

		public MonoUIElementMargins(int left, int top, int right, int bottom)
		{
			// One check covers all four sides, and any value below -1 throws before any field is
			// assigned.
			if (left < -1 || top < -1 || right < -1 || bottom < -1) throw new ArgumentOutOfRangeException(nameof(left));
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		#endregion

		#region Properties

		[DefaultValue(-1)]
		[NotifyParentProperty(true)]
		public int Left
		{
			get { return left; }
			set
			{
				// Returning early on an unchanged value means a no-op assignment raises no
				// notification.
				if (left == value) return;
				if (value < -1) throw new ArgumentOutOfRangeException("LE_V2_Exception_1", value, "LE_V2_Exception_2");
				left = value;
				NotifyPropChange(MonoStatusBarPropertyIds.Left);
			}
		}

		[DefaultValue(-1)]
		[NotifyParentProperty(true)]
		public int Top
		{
			get { return top; }
			set
			{
				if (top == value) return;
				if (value < -1) throw new ArgumentOutOfRangeException("LE_V2_Exception_3", value, "LE_V2_Exception_4");
				top = value;
				NotifyPropChange(MonoStatusBarPropertyIds.Top);
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(-1)]
		public int Right
		{
			get { return right; }
			set
			{
				if (right == value) return;
				if (value < -1) throw new ArgumentOutOfRangeException("LE_V2_Exception_5", value, "LE_V2_Exception_6");
				right = value;
				NotifyPropChange(MonoStatusBarPropertyIds.Right);
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(-1)]
		public int Bottom
		{
			get { return bottom; }
			set
			{
				if (bottom == value) return;
				if (value < -1) throw new ArgumentOutOfRangeException("LE_V2_Exception_7", value, "LE_V2_Exception_8");
				bottom = value;
				NotifyPropChange(MonoStatusBarPropertyIds.Bottom);
			}
		}

		#endregion

		#region Operators

		public static Rectangle operator +(MonoUIElementMargins margins, Rectangle rect)
		{
			return rect + margins;
		}

		/// <summary>
		/// Grows the rectangle outward: rect (10,10,100,50) with margins 2,3,4,5 gives X 8, Y 7,
		/// Width 106, Height 58. With every side at the default -1 it instead moves each edge
		/// inward by 1.
		/// </summary>
		public static Rectangle operator +(Rectangle rect, MonoUIElementMargins margins)
		{
			if (margins is null) return rect;
			rect.X -= margins.left;
			rect.Width += margins.left + margins.right;
			rect.Y -= margins.top;
			rect.Height += margins.top + margins.bottom;
			return rect;
		}

		public static Rectangle operator -(MonoUIElementMargins margins, Rectangle rect)
		{
			return rect - margins;
		}

		/// <summary>
		/// Inverse of the + operator: the same rect and margins give X 12, Y 13, Width 94, Height
		/// 42, so (rect + m) - m gives back the original rectangle.
		/// </summary>
		public static Rectangle operator -(Rectangle rect, MonoUIElementMargins margins)
		{
			if (margins is null) return rect;
			rect.X += margins.left;
			rect.Width -= margins.left + margins.right;
			rect.Y += margins.top;
			rect.Height -= margins.top + margins.bottom;
			return rect;
		}

		/// <summary>
		/// Compares the margins to the rectangle's edge coordinates, where Right is X + Width and
		/// Bottom is Y + Height. A rect at (2,3) of size 4x5 therefore matches margins 2,3,6,8, and
		/// a null margins never matches.
		/// </summary>
		public static bool operator ==(MonoUIElementMargins margins, Rectangle rect)
		{
			try
			{
				return margins is not null &&
				       margins.left == rect.Left && margins.top == rect.Top &&
				       margins.right == rect.Right && margins.bottom == rect.Bottom;
			}
			catch
			{
				return false;
			}
		}

		public static bool operator !=(MonoUIElementMargins margins, Rectangle rect)
		{
			return !(margins == rect);
		}

		public static bool operator ==(Rectangle rect, MonoUIElementMargins margins)
		{
			return margins == rect;
		}

		public static bool operator !=(Rectangle rect, MonoUIElementMargins margins)
		{
			return !(margins == rect);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Writes the fields directly, so unlike the setters it raises no property-change
		/// notification.
		/// </summary>
		public void Reset()
		{
			left = top = right = bottom = -1;
		}

		public object Clone()
		{
			return new MonoUIElementMargins(left, top, right, bottom);
		}

		public override string ToString()
		{
			return string.Format("Left = {0}, Top = {1}, Right = {2}, Bottom = {3}", Left, Top, Right, Bottom);
		}

		/// <summary>
		/// Two instances are equal when all four sides match, compared field by field.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is not MonoUIElementMargins other) return false;
			if (left == other.left && top == other.top && right == other.right)
				return bottom == other.bottom;
			return false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static Rectangle Add(MonoUIElementMargins margins, Rectangle rect)
		{
			return rect + margins;
		}

		public static Rectangle Add(Rectangle rect, MonoUIElementMargins margins)
		{
			return rect + margins;
		}

		public static Rectangle Subtract(MonoUIElementMargins margins, Rectangle rect)
		{
			return rect - margins;
		}

		public static Rectangle Subtract(Rectangle rect, MonoUIElementMargins margins)
		{
			return rect - margins;
		}

		#endregion

		public sealed class UIElementMarginsTypeConverter : ExpandableObjectConverter
		{
			public UIElementMarginsTypeConverter() { }

			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType is null) throw new ArgumentNullException(nameof(destinationType));
				// The true flag marks the descriptor as complete, so the constructor call alone
				// rebuilds the value and no property assignments follow it.
				if (destinationType == typeof(InstanceDescriptor) && value is MonoUIElementMargins margins)
				{
					ConstructorInfo ctor = typeof(MonoUIElementMargins).GetConstructor(
						new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) });
					// If the constructor lookup fails, conversion falls through to the base
					// converter.
					if (ctor != null)
						return new InstanceDescriptor(ctor,
							new object[] { margins.left, margins.top, margins.right, margins.bottom }, true);
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
