namespace Allabex.Reflection;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// Reflection helpers used by the task registry.
/// </summary>
internal static class ReflectionExtensions
{
  /// <summary>
  /// Public types of the assembly; when some types cannot be loaded, the ones that could are
  /// returned.
  /// </summary>
  public static IEnumerable<Type> GetLoadableExportedTypes(this Assembly assembly)
  {
    try
    {
      return assembly.GetExportedTypes();
    }
    catch (ReflectionTypeLoadException e)
    {
      return e.Types.Where(t => t != null && t.IsVisible);
    }
  }

  /// <summary>
  /// The first attribute of type T on the member, or null.
  /// </summary>
  public static T GetAttribute<T>(this MemberInfo member, bool inherit) where T : Attribute
  {
    return member.GetCustomAttributes(typeof(T), inherit).OfType<T>().FirstOrDefault();
  }

  /// <summary>
  /// Method signature for messages, for example "Int32 Ns.Jobs.Sum(Int32 a, Int32 b)".
  /// </summary>
  public static string GetSignature(this MethodInfo method)
  {
    string parameters = string.Join(", ", method.GetParameters().Select(p => p.ParameterType.Name + " " + p.Name));
    return method.ReturnType.Name + " " + method.ReflectedType?.FullName + "." + method.Name + "(" + parameters + ")";
  }
}
