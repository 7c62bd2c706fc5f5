/*
 * Reads a named column from a DbDataReader. DBNull becomes null for strings, Guids and dates, or
 * the caller's default for integers, so mapping code needs no null checks of its own.
 */
using System.Data.Common;

namespace Allabex.ServiceFias.Extensions;

/// <summary>
/// Column values by name; NULL gives null (or the default for numbers).
/// </summary>
public static class DbDataReaderExtensions
{
    public static string GetStringVal(this DbDataReader reader, string name)
    {
        var value = reader[name];
        return value == DBNull.Value ? null : value.ToString();
    }

    public static Guid? GetGuidVal(this DbDataReader reader, string name)
    {
        var value = reader[name];
        if (value == DBNull.Value)
            return null;
        // A value the provider already returns as a Guid is used as it is. Any other value goes
        // through its string form, so malformed text makes Guid.Parse throw FormatException.
        return value is Guid guid ? guid : Guid.Parse(value.ToString()!);
    }

    public static short GetInt16Val(this DbDataReader reader, string name, short defaultValue = 0)
    {
        var value = reader[name];
        // Convert.ToInt16 also takes other numeric types. It throws OverflowException outside
        // -32768..32767.
        return value == DBNull.Value ? defaultValue : Convert.ToInt16(value);
    }

    public static int GetInt32Val(this DbDataReader reader, string name, int defaultValue = 0)
    {
        var value = reader[name];
        return value == DBNull.Value ? defaultValue : Convert.ToInt32(value);
    }

    public static DateTime? GetDateTimeVal(this DbDataReader reader, string name)
    {
        var value = reader[name];
        // Convert.ToDateTime also accepts a date string, parsed with the current culture.
        return value == DBNull.Value ? null : Convert.ToDateTime(value);
    }
}
