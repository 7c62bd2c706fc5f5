using System.Data;

namespace Allabex.SMEV.Utils.Extensions.Data;

/// <summary>
/// Row helpers the format handlers call.
/// </summary>
public static class DataRowExtension
{
    /// <summary>
    /// Writes the value into the column; null is written as DBNull.
    /// </summary>
    public static void SetValue(this DataRow row, string column, object value)
    {
        row[column] = value ?? DBNull.Value;
    }
}
