using System.Data;

namespace Allabex.SMEV.Utils.Extensions.Data;

/// <summary>
/// Column helpers the format handlers call.
/// </summary>
public static class DataColumnExtension
{
    /// <summary>
    /// Records the precision and scale of a decimal column in its extended properties
    /// (TotalDigits, FractionDigits), which give the column's SQL type decimal(total,fraction).
    /// </summary>
    public static void SetDigitsProps(this DataColumn column, int totalDigits, int fractionDigits)
    {
        column.ExtendedProperties["TotalDigits"] = totalDigits;
        column.ExtendedProperties["FractionDigits"] = fractionDigits;
    }
}
