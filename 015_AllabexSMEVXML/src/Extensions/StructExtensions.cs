/*
 * Tests a struct against its type's default through Equals, serving as a not-found check.
 */
namespace Allabex.SMEV.XML.Extensions;

public static class StructExtensions
{
    public static bool IsDefault<T>(this T value) where T : struct
    {
        var result = value.Equals(default(T));
        return result;
    }
}
