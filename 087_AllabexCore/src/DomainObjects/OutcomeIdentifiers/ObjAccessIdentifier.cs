using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Whose access to the objects is set: the user (or group), its name, and the object and
    /// navigator node the access is asked from, in the mode given.
    /// </summary>
    [Serializable]
    public class ObjAccessIdentifier : IOutcomeIdentifier
    {
        /// <summary>The user or group (its link).</summary>
        public int User { get; set; }

        /// <summary>Name of the user or group.</summary>
        public string Name { get; set; }

        /// <summary>Code of the object (empty: every object).</summary>
        public string ObjCode { get; set; }

        public SettingMode Mode { get; set; }

        /// <summary>Link of the navigator node (empty: none).</summary>
        public string Link { get; set; }
    }
}
