using System;
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Dictionary;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions
{
    /// <summary>
    /// A dictionary opened in a mode: its entity (<see cref="Entity"/>), the records
    /// (<see cref="ObjectLinks"/>, <see cref="ObjectCodes"/>) and the date it shows, the schema of
    /// its outcome (<see cref="OutcomeSchemaID"/>) and the extra parameters of its query;
    /// <see cref="Guid"/> names one opening (its progress), <see cref="ShowAsHtml"/> shows it as a page.
    /// </summary>
    public class BaseDictionaryIdentifier : IBaseDictionaryIdentifier
    {
        public BaseDictionaryIdentifier()
        {
        }

        public BaseDictionaryIdentifier(BaseDictionaryOpenMode openMode)
        {
            OpenMode = openMode;
        }

        public BaseDictionaryIdentifier(string outcomeSchemaID)
        {
            OutcomeSchemaID = outcomeSchemaID;
        }

        public BaseDictionaryOpenMode OpenMode { get; set; }

        public string OutcomeSchemaID { get; set; }

        public SvodEntity Entity { get; set; }

        public string Title { get; set; }

        public Guid? Guid { get; set; }

        public DateTime? Date { get; set; }

        public List<int> ObjectLinks { get; set; } = new List<int>();

        public List<string> ObjectCodes { get; set; } = new List<string>();

        public SerializableDictionary<string, object> AdditionalParams { get; set; } = new SerializableDictionary<string, object>();

        public bool ShowAsHtml { get; set; }

        /// <summary>The checks of the records are calculated later, on demand (the web client).</summary>
        public bool DeferredCalculate { get; set; }

        /// <summary>A copy of the identifier (its lists and parameters shared with this one).</summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
