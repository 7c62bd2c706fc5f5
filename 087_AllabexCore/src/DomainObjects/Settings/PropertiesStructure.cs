using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// The settings of an object as the settings window shows them: the common values and the own
    /// values of the users, by category, name and user (see <see cref="GetKey"/>).
    /// </summary>
    [Serializable]
    public class PropertiesStructure
    {
        public string ObjCode { get; set; }

        public string ObjName { get; set; }

        /// <summary>
        /// 1 when the current user administers the settings (may set them for other users).
        /// </summary>
        public int Adm { get; set; }

        public Dictionary<string, ObjProperty> Items { get; } = new Dictionary<string, ObjProperty>();

        /// <summary>
        /// The key of a value of a setting in <see cref="Items"/>: its category, name and user.
        /// </summary>
        public static string GetKey(ObjProperty property)
        {
            return property.Category + property.Name + property.UserId;
        }
    }
}
