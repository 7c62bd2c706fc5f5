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
        /// <summary>
        /// Code of the property (setting) of the object.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Name of the setting shown to the user.
        /// </summary>
        public string Name { get; set; }

        public string Value { get; set; }

        public string DataType { get; set; }
    }
}
