using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Which settings of objects to load: of the object (empty for every object), for the user
    /// (-1: the values common to all users), in which mode.
    /// </summary>
    [Serializable]
    public class ObjSettingsIdentifier : IOutcomeIdentifier
    {
        public string ObjCode { get; set; }

        public SettingMode Mode { get; set; }

        /// <summary>
        /// With each object its settings (the whole tree), not the objects alone.
        /// </summary>
        public bool Full { get; set; }

        public int User { get; set; }

        public int? Link { get; set; }

        /// <summary>
        /// Caption of what is set (the user's or the object's name).
        /// </summary>
        public string Name { get; set; }
    }
}
