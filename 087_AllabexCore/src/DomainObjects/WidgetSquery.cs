using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A widget of the desktop asked for: its link and its kind.
    /// </summary>
    [Serializable]
    public class WidgetSquery
    {
        public string Link { get; set; }

        public WidgetType WidgetType { get; set; }
    }
}
