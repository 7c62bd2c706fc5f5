using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.DomainObjects.Desktop
{
    /// <summary>
    /// Helpers for the widgets of the user's desktop.
    /// </summary>
    public static class WidgetUtils
    {
        /// <summary>
        /// The parameters of a widget as one text "name=value;name=value", as the reports a widget
        /// shows take them (parameter cParams).
        /// </summary>
        public static string GetWidgetParams(List<WidgetParams> widgetParams)
        {
            return string.Join(";", widgetParams.Select(p => p.Name + "=" + p.Value));
        }
    }
}
