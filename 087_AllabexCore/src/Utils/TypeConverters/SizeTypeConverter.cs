using System.Drawing;

namespace Allabex.Core.Utils.TypeConverters
{
    /// <summary>
    /// Shows and edits a size in a property grid ("width; height").
    /// </summary>
    public class SizeTypeConverter : SizeConverter
    {
    }
}
