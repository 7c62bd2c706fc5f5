/*
 * Extension helpers that fetch typed attributes from a reflection member or from an object's
 * runtime type.
 */
namespace Allabex.Utilities;

public static class AttributeExtensions {
    public static IEnumerable<T> GetCustomAttributes<T>(this System.Reflection.MemberInfo memberInfo, bool inherit = false) where T : Attribute => Attribute.GetCustomAttributes(memberInfo, typeof(T), inherit).Cast<T>();
    /// <summary>
    /// Looks at the object's runtime type, so a null receiver throws before any attribute lookup.
    /// </summary>
    public static IEnumerable<T> GetAttributes<T>(this object @this, bool inherit = false) where T : Attribute => @this.GetType().GetCustomAttributes(typeof(T), inherit).Cast<T>();
    public static bool HasAttribute<T>(this object @this, bool inherit = false) where T : Attribute => @this.GetAttributes<T>(inherit).Any();
}
