using System;
using System.Linq;
using System.Collections.Concurrent;

namespace Allabex.Utilities.Serialization;

/// <summary>
/// Стабы типов данных для более корректной работы со старыми версиями GAMMA
/// </summary>
public static class TypeSpooferForArrayList
{
    private static readonly ConcurrentDictionary<string, Type?> m_typeMap = new ConcurrentDictionary<string, Type?>();


    /// <summary>
    /// Добавляет стаб
    /// </summary>
    /// <param name="typeName">Фуллнейм типа</param>
    /// <param name="type">Тип</param>
    public static void AddMapping(string typeName, Type? type)
    {
        m_typeMap.TryAdd(typeName, type);
    }
    /// <summary>
    /// Возвращает стаб
    /// </summary>
    /// <param name="typeName">Фуллнейм типа</param>
    /// <param name="type">Тип</param>
    /// <param name="elementName">Имя элемента</param>
    /// <returns><see langword="true"/> при успехе</returns>
    public static bool TryGetSpoofType(string typeName, out Type? type, out string? elementName)
    {
        bool result =  m_typeMap.TryGetValue(typeName, out type);
        if (result)
        {
            string tn = typeName.Split(',')[0];
            elementName = tn.Split('.').LastOrDefault();
        }
        else
        {
            elementName = null;
            type = Type.GetType(typeName, true);
        }

        return result;
    }
}
