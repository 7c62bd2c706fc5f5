using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Allabex.Core.MonoControls
{
	//
	// Summary:
	//     Stores the stretch point offsets from the sides of an image background
	//     in left, top, right, and bottom order to be used with image stretching.
	[Serializable]
	[TypeConverter(typeof(MonoImageBackgroundStretchMargins.ImageBackgroundStretchMarginsConverter))]
	public class MonoImageBackgroundStretchMargins : ISerializable
	{

		//
		// Summary:
		//     Gets the left stretch point width.
		//
		// Returns:
		//     An System.Int32 representing the left stretch poin width.
		public int Left { get => left; }

		//
		// Summary:
		//     Gets the top stretch point height.
		//
		// Returns:
		//     An System.Int32 representing the top stretch point height.
		public int Top { get => top; }

		//
		// Summary:
		//     Gets the right stretch point width.
		//
		// Returns:
		//     An System.Int32 representing the right stretch point width.
		public int Right { get => right; }

		//
		// Summary:
		//     Gets the bottom stretch point height.
		//
		// Returns:
		//     An System.Int32 representing the bottom stretch point height.
		public int Bottom { get => bottom; }

		//
		// Summary:
		//     Gets a value indicating whether the current MonoImageBackgroundStretchMargins
		//     all have zero values.
		//
		// Returns:
		//     true if the current MonoImageBackgroundStretchMargins are
		//     all zero; otherwise false.
		public bool IsEmpty
		{
			get {

				// IsEmpty is true only when all four sides are 0, as in Empty.
				if (left == 0 && top == 0 && right == 0)
					return bottom == 0;

				return false;
			}
		}
		readonly int left;
		readonly int top;
		readonly int right;
		readonly int bottom;

		//
		// Summary:
		//     Gets an empty stretch margins.
		//
		// Returns:
		//     An empty MonoImageBackgroundStretchMargins object.
		public static MonoImageBackgroundStretchMargins Empty { get => empty; }

		static readonly MonoImageBackgroundStretchMargins
			empty = new (0, 0, 0, 0);

		//
		// Summary:
		//     Initializes a new instance of the MonoImageBackgroundStretchMargins
		//     class with the specified margins. Each margin represents the number of
		//     pixels that defines the vertical or horizontal strech point from its
		//     left, top, right, or bottome sides.
		//
		// Parameters:
		//   left:
		//     An System.Int32 representing the left side vertical stretch point.
		//
		//   top:
		//     An System.Int32 representing the top side horizontal stretch point.
		//
		//   right:
		//     An System.Int32 representing the right side vertical stretch point.
		//
		//   bottom:
		//     An System.Int32 representing the bottom side horizontal stretch point.
		//
		// Exceptions:
		//   System.ArgumentException:
		//     Any argument values are negative.
		public MonoImageBackgroundStretchMargins(int left, int top, int right, int bottom)
		{
			// Zero is allowed on every side. Each negative side is reported under its own
			// parameter name.
			if (left < 0)
				throw new ArgumentOutOfRangeException(nameof(left), $"{left}");

			if (top < 0)
				throw new ArgumentOutOfRangeException(nameof(top), $"{top}");

			if (right < 0)
				throw new ArgumentOutOfRangeException(nameof(right), $"{right}");

			if (bottom < 0)
				throw new ArgumentOutOfRangeException(nameof(bottom), $"{bottom}");

			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		// Summary:
		//     Converter that is used to convert a MonoImageBackgroundStretchMargins to
		//     other object types such as a string or instance descriptor.
		public sealed class ImageBackgroundStretchMarginsConverter
			: ExpandableObjectConverter
		{

		//
		// Summary:
		//     Converts values to instances or strings of the MonoImageBackgroundStretchMargins
		//     class.
		public ImageBackgroundStretchMarginsConverter():base() {}

		//
		// Summary:
		//     Determines whether the specified object can convert to the given type.
		//
		// Parameters:
		//   context:
		//     An System.ComponentModel.ITypeDescriptorContext that indicates the context
		//     to convert.
		//
		//   destinationType:
		//     A System.Type indicating the type of conversion to perform.
		//
		// Returns:
		//     true if the object can be converted to the given descriptor context and
		//     type; otherwise false.
		public override bool CanConvertTo
		    (ITypeDescriptorContext context, Type destinationType) {

			// String output is supported on top of InstanceDescriptor, so that the property grid
			// can show and edit the text form.
			if (destinationType == typeof(string) ||
			    destinationType == typeof(InstanceDescriptor))
			    return true;

			return base.CanConvertTo(context, destinationType);
		}

		//
		// Summary:
		//     Converts values to instances or strings.
		//
		// Parameters:
		//   context:
		//     An System.ComponentModel.ITypeDescriptorContext that indicates the context
		//     to convert.
		//
		//   culture:
		//     An System.Globalization.CultureInfo that indicates the culture to convert
		//     the value of.
		//
		//   value:
		//     An object that specifies the values to convert.
		//
		//   destinationType:
		//     A System.Type that indicates the type to convert the specified value to.
		//
		// Returns:
		//     An System.Object representing the converted object.
		//
		// Exceptions:
		//   System.ArgumentNullException:
		//     The destinationValue is a null reference (Nothing in Basic).
		public override object ConvertTo(ITypeDescriptorContext context,
                                         CultureInfo culture,
                                         object value,
                                         Type destinationType) {

			if (destinationType == typeof(InstanceDescriptor) &&
			    value is MonoImageBackgroundStretchMargins isvalue)
			{
				var argTypes = new Type[] {
					typeof(int),
					typeof(int),
					typeof(int),
					typeof(int)
				};

				// Looked up on the runtime type. A subclass without a public (int,int,int,int)
				// constructor gives a null ctor here.
				var ctor = value.GetType().GetConstructor(argTypes);

				var args = new object[] {
					isvalue.left,
					isvalue.top,
					isvalue.right,
					isvalue.bottom
				};

				var instanceDescriptor = new InstanceDescriptor(ctor, args);
				return instanceDescriptor;
			}
			else if (destinationType == typeof(string) &&
			         value is MonoImageBackgroundStretchMargins)
			{
				// Example: with the list separator "," the margins 1,2,3,4 become "1, 2, 3, 4".
				culture ??= CultureInfo.CurrentCulture;
				var separator = culture.TextInfo.ListSeparator;
				var margins = (MonoImageBackgroundStretchMargins) value;

				var bottom = string.Format
					("{0}{4} {1}{4} {2}{4} {3}",
					 margins.Left, margins.Top,
					 margins.Right, margins.Bottom,
					 separator);

				return bottom;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		//
		// Summary:
		//     Determines whether the specified object can convert from the given type.
		//
		// Parameters:
		//   context:
		//     An System.ComponentModel.ITypeDescriptorContext that indicates the context
		//     to convert the object.
		//
		//   sourceType:
		//     A System.Type indicating the type to convert from.
		//
		// Returns:
		//     true if the object can be converted from the given type; otherwise false.
		public override bool CanConvertFrom
		        (ITypeDescriptorContext context, Type sourceType) {

			return sourceType == typeof(string) ||
			       base.CanConvertFrom(context, sourceType);
		}

		//
		// Summary:
		//     Converts values to instances of the MonoImageBackgroundStretchMargins.
		//
		// Parameters:
		//   context:
		//     An System.ComponentModel.ITypeDescriptorContext that indicates the context
		//     to convert the object.
		//
		//   culture:
		//     An System.Globalization.CultureInfo that indicates the culture to convert
		//     the object.
		//
		//   value:
		//     An object of one of the types from which the object can convert to an
		//     instance.
		//
		// Returns:
		//     An System.Object representing the converted object.
		//
		// Exceptions:
		//   System.ArgumentException:
		//     The value are not a valid integer values or the number of comma separated
		//     values is not equal to 4 size.
		public override object ConvertFrom
		    (ITypeDescriptorContext context, CultureInfo culture, object value) {

			if (value is not string)
				return base.ConvertFrom(context, culture, value);

			culture ??= CultureInfo.CurrentCulture;
			// Only the first character of the culture's list separator is used for splitting.
			// Spaces left after splitting are accepted by the int converter.
			var cch = culture.TextInfo.ListSeparator[0];
			var text = ((string)value).Trim();

			// Blank or whitespace-only text converts to the shared Empty instance.
			if (text.Length == 0)
				return Empty;

                var array = text.Split(cch);

				// Exactly four parts are required, so "1,2,3" and "1,2,3,4,5" both throw.
				if (array.Length != 4) {
					var msg = "LE_ArgumentException_188";
					throw new ArgumentException(msg);
				}

				var defaultTypeConverter = TypeDescriptor.GetConverter(typeof(int));
				var intValues = new int[4];

				for (var i = 0; i < intValues.Length; i++) {
					if (defaultTypeConverter != null) {
						// A part that is not a number makes the int converter throw. A negative
						// number passes here and then throws in the constructor.
						var convertedInt = defaultTypeConverter
						                   .ConvertFromString(array[i]);
					    if (convertedInt != null)
							intValues[i] = (int) convertedInt;
					}
				}

				return new MonoImageBackgroundStretchMargins
					(intValues[0],
					 intValues[1],
					 intValues[2],
					 intValues[3]);
			}
		}

		//
		// Summary:
		//     Initializes a new instance of the MonoImageBackgroundStretchMargins
		//     class from the specified System.Runtime.Serialization.SerializationInfo
		//     and System.Runtime.Serialization.StreamingContext.
		//
		// Parameters:
		//   info:
		//     A System.Runtime.Serialization.SerializationInfo that contains the serialization
		//     data.
		//
		//   context:
		//     A System.Runtime.Serializaton.StreamingContext that indicates where the serialization
		//     occurs.
		protected MonoImageBackgroundStretchMargins(SerializationInfo info, StreamingContext context) {}

		//
		// Summary:
		//     Determines whether the MonoImageBackgroundStretchMargins.Left
		//     property value should be serialized.
		//
		// Returns:
		//     true if the property has changed from its default value; otherwise, false.
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeLeft() => left != 0;

		//
		// Summary:
		//     Determines whether the MonoImageBackgroundStretchMargins.Top
		//     property value should be serialized.
		//
		// Returns:
		//     true if the property has changed from its default value; otherwise, false.
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeTop() => top != 0;

		//
		// Summary:
		//     Determines whether the MonoImageBackgroundStretchMargins.Right
		//     property value should be serialized.
		//
		// Returns:
		//     true if the property has changed from its default value; otherwise, false.
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeRight() => right != 0;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeBottom() => bottom != 0;

		//
		// Summary:
		//     Returns a System.String that represents the current MonoImageBackgroundStretchMargins.
		//
		// Returns:
		//     A System.String that represents the current MonoImageBackgroundStretchMargins.
		public override string ToString()
		{
			// Uses the current culture's separator, so the text parses back with ConvertFrom under
			// the same culture.
			return string.Format("{0}{4} {1}{4} {2}{4} {3}",
			                     left,
			                     top,
			                     right,
			                     bottom,
			                     CultureInfo.CurrentCulture.TextInfo.ListSeparator);
		}

		//
		// Summary:
		//     Specifies whether this object contains the same values as the specified
		//     MonoImageBackgroundStretchMargins.
		//
		// Parameters:
		//   obj:
		//     An MonoImageBackgroundStretchMargins to test.
		//
		// Returns:
		//     true if this MonoImageBackgroundStretchMargins has the
		//     same dimensions as the specified MonoImageBackgroundStretchMargins;
		//     otherwise false.
		public override bool Equals(object obj)
		{
			// Every side is compared. Top is checked last.
			if (ReferenceEquals(this, obj))
				return true;

			if (obj is not MonoImageBackgroundStretchMargins other ||
			    other.left != left || other.right != right ||
			    other.bottom != bottom) return false;

			return other.top == top;
		}

		//
		// Summary:
		//     Returns a hash code.
		//
		// Returns:
		//     An System.Int32 representing a hash code.
		public override int GetHashCode()
		{
			// The sides are packed into 8-bit slots. Values above 255 spill into the next slot,
			// but equal margins still always hash alike.
			return left.GetHashCode() |
				(right.GetHashCode() << 8) |
				(bottom.GetHashCode() << 0x10) |
				(top.GetHashCode() << 0x18);
		}

		//
		// Summary:
		//     Populates a System.Runtime.Serialization.SerializationInfo with the
		//     data needed to serialize the target object.
		//
		// Parameters:
		//   info:
		//     A System.Runtime.Serialization.SerializationInfo to populate with data.
		//
		//   context:
		//     A System.Runtime.Serializaton.StreamingContext that indicates where the serialization
		//     occurs.
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {}
    }

}
