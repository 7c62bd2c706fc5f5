using System.Globalization;

namespace Allabex.SMEV.Utils.Extensions;

/// <summary>
/// Conversion of database and XML values to a wanted type.
/// </summary>
public static class ConvertExtension
{
    /// <summary>
    /// The value as T: null, DBNull and blank text give the default of T; nullable targets take
    /// the value of their underlying type; Guids and enums are read from their text or number;
    /// other values go through Convert with the invariant culture.
    /// </summary>
    public static T To<T>(this object value)
    {
        return (T)To(value, typeof(T));
    }

    /// <summary>
    /// The value as the given type, by the same rules as <see cref="To{T}(object)"/>.
    /// </summary>
    public static object To(this object value, Type type)
    {
        var target = Nullable.GetUnderlyingType(type) ?? type;
        if (value == null || value is DBNull || (value is string text && string.IsNullOrWhiteSpace(text) && target != typeof(string)))
        {
            return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
        }

        if (target.IsInstanceOfType(value))
            return value;

        if (target == typeof(string))
            return Convert.ToString(value, CultureInfo.InvariantCulture);

        if (target == typeof(Guid))
            return value is byte[] bytes ? new Guid(bytes) : Guid.Parse(value.ToString());

        if (target.IsEnum)
        {
            return value is string name
                ? Enum.Parse(target, name, true)
                : Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
        }

        return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
    }
}
