using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract
{
    /// <summary>
    /// What to load through a stored procedure: the procedure and its integer and string arguments
    /// (by the names of the procedure's parameters); the entity names the load.
    /// </summary>
    public class LoadDataIdentifier : Allabex.Core.Identifiers.IOutcomeIdentifier
    {
        public string EntityID { get; set; }

        /// <summary>The stored procedure (with its schema, e.g. dbo.name).</summary>
        public string StoredProcedure { get; set; }

        public SerializableDictionary<string, int?> StoredProcedureIntParams { get; set; }

        public SerializableDictionary<string, string> StoredProcedureStringParams { get; set; }

        public SerializableDictionary<string, System.Guid?> StoredProcedureGuidParams { get; set; }

        /// <summary>The records (links) the screen opened with the identifier works on.</summary>
        public System.Collections.Generic.List<int> Links { get; set; }

        /// <summary>The schema of the outcome the screen shows (e.g. "SELECT").</summary>
        public string OutcomeSchemaID { get; set; }
    }
}
