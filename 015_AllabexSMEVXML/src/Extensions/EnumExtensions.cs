/*
 * Maps enum members to the names XmlSerializer writes for them and back, and converts between enum
 * types by numeric value. GetXmlEnumMap reflects over an enum's public static fields to build a
 * value-to-name dictionary, which both lookup directions rebuild on each call. CheckEnumType first
 * unwraps Nullable<T> and rejects non-enums. A lookup that finds nothing gets a default
 * KeyValuePair from FirstOrDefault, and IsDefault detects it because real entries never have a
 * null key.
 */
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Extensions;

public static class EnumExtensions
{
    /// <summary>
    /// Compares boxed keys with Equals, which matches only a key of the same enum type. T cannot be
    /// a Nullable&lt;T&gt; here because the struct constraint excludes it.
    /// </summary>
    public static string? GetXmlEnumValueByEnumValue<T>(this T value) where T : struct, IConvertible
    {
        CheckEnumType(typeof(T), out _, out var underlyingType);
        var map = GetXmlEnumMap(underlyingType);
        var result = map.FirstOrDefault(pair => pair.Key.Equals(value));
        if (result.IsDefault())
        {
            throw new Exception($"No {nameof(XmlEnumAttribute)} exists for type {underlyingType.FullName} " +
                                $"corresponding to value of \"{value}\"");
        }

        return result.Value;
    }

    /// <summary>
    /// The cast also works for Nullable&lt;E&gt;: blank input on a nullable type yields null, which
    /// unboxes to an empty nullable.
    /// </summary>
    public static T GetEnumValueByXmlEnumValue<T>(this string? value)
    {
        var result = (T) GetEnumValueByXmlEnumValue(typeof(T), value);
        return result;
    }

    private static object? GetEnumValueByXmlEnumValue(Type type, string? value)
    {
        CheckEnumType(type, out var nullable, out var enumType);
        
        // Whitespace-only input counts as missing. For E? it returns null, since
        // Activator.CreateInstance on a Nullable type gives null. For E it throws.
        if (string.IsNullOrWhiteSpace(value))
        {
            if (nullable)
            {
                return type.GetDefault();
            }

            throw new ArgumentNullException(nameof(value));
        }
        
        var map = GetXmlEnumMap(enumType);
        // The match ignores case, so "abc" finds a member mapped to "ABC".
        var result = map.FirstOrDefault(pair => pair.Value.Equals(value, StringComparison.OrdinalIgnoreCase));
        if (result.IsDefault())
        {
            throw new Exception($"No {nameof(XmlEnumAttribute)} exists for type {type.FullName} " +
                                $"corresponding to value of \"{value}\"");
        }

        return result.Key;
    }
    
    public static Dictionary<T, string?> GetXmlEnumMap<T>() where T : struct, IConvertible
    {
        var value = GetXmlEnumMap(typeof(T));
        var result = value.ToDictionary(pair => (T)pair.Key, pair => pair.Value);
        return result;
    }
    
    public static Dictionary<object, string?> GetXmlEnumMap(Type type)
    {
        CheckEnumType(type, out _, out var enumType);
        // The public static fields of an enum are exactly its members, so the instance field that
        // holds the value is skipped.
        var fields = enumType.GetFields(System.Reflection.BindingFlags.Static
                                       | System.Reflection.BindingFlags.Public);
        var result = new Dictionary<object, string?>(fields.Length);
        foreach (var field in fields)
        {
            // The raw constant is boxed as the underlying integer type, so Enum.ToObject turns it
            // back into a boxed enum to serve as the key.
            var rawValue = field.GetRawConstantValue();
            var enumValue = Enum.ToObject(enumType, rawValue);
            var xmlEnumAttribute = field.GetCustomAttributes(typeof(XmlEnumAttribute), false)
                .OfType<XmlEnumAttribute>()
                .FirstOrDefault();
            if (xmlEnumAttribute == null)
            {
                var name = Enum.GetName(enumType, rawValue);
                // Members that share a value keep the first one in field order.
                result.TryAdd(enumValue, name);
            }
            else
            {
                var name = xmlEnumAttribute.Name ?? field.Name;
                result.TryAdd(enumValue, name);
            }
        }

        return result;
    }

    private static void CheckEnumType(Type type, out bool nullable, out Type enumType)
    {
        // For E?, the checks and reflection run on E, while nullable tells the caller that blank
        // input is allowed.
        nullable = type.IsNullable(out var underlyingType);
        enumType = type;
        if (nullable)
        {
            enumType = underlyingType!;
        }

        if (!enumType.IsEnum)
        {
            throw new ArgumentException($"Type {type} is not enum");
        }
    }

    private static object? GetDefault(this Type type) => 
        type.IsValueType ? Activator.CreateInstance(type) : null;

    private static bool IsNullable(this Type type, out Type? underlyingType)
    {
        underlyingType = Nullable.GetUnderlyingType(type);
        return underlyingType != null;
    }
    
    /// <summary>
    /// The type checks come before the null test, so a null array of non-enum types still throws.
    /// </summary>
    public static TDestination[]? ConvertTo<TSource, TDestination>(this TSource[]? sourceArray)
        where TSource : struct, IConvertible where TDestination : struct, IConvertible
    {
        if (!typeof(TSource).IsEnum) throw new ArgumentException("Source type is not enum");
        if (!typeof(TDestination).IsEnum) throw new ArgumentException("Destination type is not enum");
        if (sourceArray == null) return null;

        var destinationArray = new TDestination[sourceArray.Length];
        for (var i = 0; i < sourceArray.Length; i++)
        {
            destinationArray[i] = sourceArray[i].ConvertTo<TSource, TDestination>();
        }

        return destinationArray;
    }

    public static TDestination ConvertTo<TSource, TDestination>(this TSource value) where TSource : struct, IConvertible
                where TDestination : struct, IConvertible
    {
       
        if (!typeof(TSource).IsEnum) throw new ArgumentException("Source type is not enum");
        if (!typeof(TDestination).IsEnum) throw new ArgumentException("Destination type is not enum");
        
        // Conversion goes by number, not by name: Source.B = 2 becomes the Destination member
        // valued 2. A number that no member has still yields that value cast to the enum.
        var intValue = Convert.ToInt64(value);
        var result = (TDestination)Enum.ToObject(typeof(TDestination), intValue);
        return result;
    }
}
