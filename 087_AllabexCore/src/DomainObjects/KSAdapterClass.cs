using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A macro parameter's value handed to an adapter: its text (a format of placeholders "{1},{2}" or the
    /// raw value), the relation it was read from, and the values themselves in order.
    /// </summary>
    [Serializable]
    public class KSAdapterClass
    {
        public KSAdapterClass(string value, object[] values)
            : this(value, null, values)
        {
        }

        public KSAdapterClass(string value, string rel, object[] values)
        {
            Value = value;
            Rel = rel;
            Values = values ?? new object[0];
        }

        public string Value { get; private set; }

        public string Rel { get; private set; }

        public object[] Values { get; private set; }

        /// <summary>The type of the parameter the value comes from.</summary>
        public string Type { get; set; }
    }
}
