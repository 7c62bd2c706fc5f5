namespace Allabex.SMEV.Utils.Extensions;

/// <summary>
/// Helpers for enums.
/// </summary>
public static class EnumExtension
{
    /// <summary>
    /// The distinct values of the enum, in ascending order; members that share a value give it
    /// once.
    /// </summary>
    public static List<T> GetValues<T>() where T : struct, Enum
    {
        return Enum.GetValues(typeof(T)).Cast<T>().Distinct().ToList();
    }

    /// <summary>
    /// The member whose [Description] equals the text (ignoring case); false when none has it.
    /// </summary>
    public static bool TryGetEnumByDescription<T>(this string description, out T value) where T : struct, Enum
    {
        foreach (var field in typeof(T).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
        {
            var attribute = (System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute));
            if (attribute != null && string.Equals(attribute.Description, description, StringComparison.OrdinalIgnoreCase))
            {
                value = (T)field.GetValue(null);
                return true;
            }
        }
        value = default;
        return false;
    }

    /// <summary>
    /// The member named by the text (or given by its number), ignoring case; throws when none is.
    /// </summary>
    public static T ToEnum<T>(this string value) where T : struct, Enum
    {
        return Enum.Parse<T>(value, true);
    }

    /// <summary>
    /// The member name of the value, or its number when no member has it.
    /// </summary>
    public static string GetName(this Enum value)
    {
        return Enum.GetName(value.GetType(), value) ?? value.ToString();
    }

    /// <summary>
    /// The non-zero members of the enum whose bits are all set in the value (the single parts of
    /// a combined [Flags] value), in ascending order.
    /// </summary>
    public static IEnumerable<T> GetFlags<T>(this T value) where T : struct, Enum
    {
        var current = Convert.ToUInt64(value);
        foreach (var flag in GetValues<T>())
        {
            var bits = Convert.ToUInt64(flag);
            if (bits != 0 && (current & bits) == bits)
                yield return flag;
        }
    }
}
