using System;

namespace Allabex.Core.Identifiers
{
    /// <summary>
    /// One argument of an outcome: the attribute's name (e.g. "ID") and its value.
    /// </summary>
    [Serializable]
    public class ObjectAttribute
    {
        public ObjectAttribute(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }
}
