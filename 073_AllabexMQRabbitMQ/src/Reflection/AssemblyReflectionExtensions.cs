using System.Reflection;

namespace Allabex.Reflection;

/// <summary>
/// Атрибуты сборки
/// </summary>
internal static class AssemblyReflectionExtensions
{
    /// <summary>
    /// Первый атрибут типа T сборки или null
    /// </summary>
    public static T GetAttribute<T>(this Assembly assembly, bool inherit) where T : Attribute
        => assembly.GetCustomAttributes(typeof(T), inherit).OfType<T>().FirstOrDefault();
}
