using System;

namespace Allabex.Core.Utils.PropertyBag
{
    /// <summary>
    /// A property of a bag and its value, read or written through the bag's events.
    /// </summary>
    public class PropertySpecEventArgs : EventArgs
    {
        public PropertySpecEventArgs(PropertySpec property, object value)
        {
            Property = property;
            Value = value;
        }

        public PropertySpec Property { get; private set; }

        /// <summary>
        /// The value: set by a GetValue handler, given to a SetValue handler.
        /// </summary>
        public object Value { get; set; }
    }
}
