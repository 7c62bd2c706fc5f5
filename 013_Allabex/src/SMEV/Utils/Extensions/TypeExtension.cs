namespace Allabex.SMEV.Utils.Extensions;

/// <summary>
/// Type helpers the format handlers call.
/// </summary>
public static class TypeExtension
{
    /// <summary>
    /// Whether the type is Nullable&lt;T&gt;; underlyingType is T, or null when it is not.
    /// </summary>
    public static bool IsNullable(this Type type, out Type underlyingType)
    {
        underlyingType = Nullable.GetUnderlyingType(type);
        return underlyingType != null;
    }
}
