namespace Allabex.Core.Utils.PropertyBag
{
    /// <summary>
    /// A value about to be set on a property; a handler that sets Cancel keeps the old value.
    /// </summary>
    public class PropertySpecCancelEventArgs : PropertySpecEventArgs
    {
        public PropertySpecCancelEventArgs(PropertySpec property, object value)
            : base(property, value)
        {
        }

        public bool Cancel { get; set; }

        /// <summary>
        /// The value in the form it is checked and stored in.
        /// </summary>
        public string CheckedValue { get; set; }
    }
}
