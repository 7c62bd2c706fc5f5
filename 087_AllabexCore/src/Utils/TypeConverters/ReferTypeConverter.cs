using System.ComponentModel;

namespace Allabex.Core.Utils.TypeConverters
{
    /// <summary>
    /// Shows the value of a setting of a dictionary (its chosen links) as text; the value is not
    /// typed in, it is chosen in the dictionary through the property's editor.
    /// </summary>
    public class ReferTypeConverter : TypeConverter
    {
    }
}
