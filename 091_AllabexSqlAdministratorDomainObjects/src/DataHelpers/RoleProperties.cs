/*
 * Carries one analysis-services role between tiers: its name and description, three permission
 * flags and the member names. It holds no logic and is marked serializable.
 */
using System;
using System.Collections.Specialized;

namespace Allabex.SqlAdministrator.DomainObjects.DataHelpers
{
    /// <summary>
    /// Properties of a role of an analysis-services database.
    /// </summary>
    [Serializable]
    public class RoleProperties
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public bool Administer { get; set; }

        public bool Process { get; set; }

        public bool ReadDefinition { get; set; }

        public StringCollection Members { get; set; }
    }
}
