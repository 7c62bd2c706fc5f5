using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A parameter of a widget of the user's desktop (what the widget shows is made with it).
    /// </summary>
    [Serializable]
    public class WidgetParams
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
