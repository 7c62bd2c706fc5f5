using System;
using System.Collections.Generic;

namespace Allabex.Core.Identifiers
{
    /// <summary>
    /// Arguments of an outcome as attribute name / value pairs (e.g. "ID", "LINK").
    /// </summary>
    [Serializable]
    public class ObjectAttributeDictionary : Dictionary<string, object>
    {
        public ObjectAttributeDictionary()
        {
        }

        /// <summary>
        /// The attributes given, each under its name.
        /// </summary>
        public ObjectAttributeDictionary(IEnumerable<ObjectAttribute> attributes)
        {
            foreach (var attribute in attributes)
                Add(attribute.Name, attribute.Value);
        }

        /// <summary>
        /// Sets the attribute; an attribute given again takes the later value.
        /// </summary>
        public new void Add(string key, object value)
        {
            this[key] = value;
        }
    }
}
