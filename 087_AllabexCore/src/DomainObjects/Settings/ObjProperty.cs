using System;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// Value of a setting of an object: the value as text and the kind of value it is (e.g.
    /// "DATETIME", "BIT").
    /// </summary>
    [Serializable]
    public class ObjProperty
    {
        public string Value { get; set; }

        public string DataType { get; set; }
    }
}
