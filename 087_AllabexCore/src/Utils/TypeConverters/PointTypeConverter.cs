using System.Drawing;

namespace Allabex.Core.Utils.TypeConverters
{
    /// <summary>
    /// Shows and edits a point in a property grid ("x; y").
    /// </summary>
    public class PointTypeConverter : PointConverter
    {
    }
}
