/*
 * A PropertyBag whose TypeConverter attribute makes PropertyGrid list its properties in
 * SmuPropertySorter order.
 */
using System.ComponentModel;
using Allabex.Core.Utils.PropertyBag;

namespace Allabex.SMU.WinViews.UI.PropertyGridL
{
    [TypeConverter(typeof(SmuPropertySorter))]
    public class SmuSortablePropertyBag : PropertyBag
    {
    }
}
