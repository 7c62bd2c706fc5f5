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

        /// <summary>
        /// Code of the object the setting belongs to.
        /// </summary>
        public string ObjCode { get; set; }

        /// <summary>
        /// Code of the dictionary the value is chosen from (settings of the REFER kinds).
        /// </summary>
        public string CodeDict { get; set; }

        /// <summary>
        /// Assembly-qualified name of the type (or type converter) the property grid shows the value as; null for the default of its DataType.
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// Assembly-qualified name of the property grid editor of the value; null for the default.
        /// </summary>
        public string EditorTypeName { get; set; }

        /// <summary>
        /// A new value is checked before it is set.
        /// </summary>
        public bool Check { get; set; }

        /// <summary>
        /// Category the property grid groups the setting under.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Explanation of the setting shown under the property grid.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The user whose own value this is; -1: the value common to all users.
        /// </summary>
        public int UserId { get; set; } = -1;

        /// <summary>
        /// Who may set the setting; 2: only the value common to all users.
        /// </summary>
        public int Allow { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// The value was changed in the property grid and is not saved yet.
        /// </summary>
        public bool Changed { get; set; }

        /// <summary>
        /// The value as the property grid shows it for the list kinds of values (CASE, COMBO, MCASE).
        /// </summary>
        public object ExtValue { get; set; }
    }
}
