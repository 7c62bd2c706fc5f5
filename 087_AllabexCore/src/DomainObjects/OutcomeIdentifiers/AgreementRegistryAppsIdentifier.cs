using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifies an application of the agreement registry and the path its file is now stored at.
    /// </summary>
    [Serializable]
    public class AgreementRegistryAppsIdentifier : IOutcomeIdentifier
    {
        /// <summary>Link of the application's record.</summary>
        public int Link { get; set; }

        /// <summary>The path of the application's stored file.</summary>
        public string FilePath { get; set; }
    }
}
