using System;
using System.Reflection;
using System.Xml.Serialization;

namespace Allabex.Utilities.Serialization;

/// <summary>
/// Описание типов
/// </summary>
public static class TypeDescriptionHelper
{
    /// <summary>
    /// Возвращает имя типа для сериализации
    /// </summary>
    /// <param name="type">Тип</param>
    /// <returns>Имя типа</returns>
    public static string GetFuzzyQualifiedName(this Type type)
    {
        if (type == null) return string.Empty;

        Assembly assembly = type.Assembly;
        string assemblyName = assembly.GlobalAssemblyCache ?
            type.AssemblyQualifiedName! :
            type.FullName + ", " + assembly.GetName().Name;

        return assemblyName;
    }

    /// <summary>
    /// Атрибут типа указанного класса; null, если его нет.
    /// </summary>
    public static T GetAttribute<T>(Type type, bool inherit) where T : Attribute
    {
        return type.GetCustomAttribute<T>(inherit);
    }
}
