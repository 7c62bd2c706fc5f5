using System;
using System.Collections.Generic;
using System.Reflection;
using Allabex.Core.DomainObjects.OutcomeFilters;
using Allabex.Core.Identifiers;
using Newtonsoft.Json.Linq;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers.MacroIdentifiers
{
    /// <summary>
    /// An action (macro) of selecting records for a document: the document and its tables, the mode
    /// of the action, the records and values chosen, the grouping variant, and the document's tables
    /// that go to the server as temporary tables.
    /// </summary>
    [Serializable]
    public class BindDSIdentifier : IOutcomeIdentifier
    {
        /// <summary>
        /// The document the action works on.
        /// </summary>
        public DocumentFilterData FilterData { get; set; } = new DocumentFilterData();

        /// <summary>
        /// Mode (code) of the action.
        /// </summary>
        public string Mode { get; set; }

        /// <summary>
        /// Links of the chosen records; null when none are chosen.
        /// </summary>
        public List<string> Links { get; set; }

        /// <summary>
        /// Values chosen with the records; null when none are.
        /// </summary>
        public List<string> Values { get; set; }

        /// <summary>
        /// The grouping variant (the "nastrs" XML of a report variant).
        /// </summary>
        public string VariantXML { get; set; }

        /// <summary>
        /// Tables of the document passed to the server as temporary tables, by temporary table name
        /// ("#XlsData"), with the columns to pass ("*" for all, else a comma-separated list).
        /// </summary>
        public Dictionary<string, string> TempTableNames { get; set; }

        /// <summary>
        /// Aliases of the document's tables, comma-separated.
        /// </summary>
        public string TableAliases { get; set; }

        /// <summary>
        /// Sets the properties named by the start-up parameters (case-insensitively) to their values.
        /// </summary>
        public void Initialize(Dictionary<string, object> parameters)
        {
            foreach (var parameter in parameters)
            {
                var property = GetType().GetProperty(parameter.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || !property.CanWrite)
                    continue;
                property.SetValue(this, parameter.Value == null ? null : JToken.FromObject(parameter.Value).ToObject(property.PropertyType));
            }
        }
    }
}
