using System.Collections.Generic;
using Allabex.Core.Collections;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD
{
    /// <summary>
    /// The export (or import) of the records <see cref="BaseSvodExportIdentifier.Links"/> of the
    /// dictionary <see cref="BaseDictionaryID"/>.
    /// </summary>
    public class BaseDictionaryExportIdentifier : BaseSvodExportIdentifier
    {
        public BaseDictionaryExportIdentifier()
        {
        }

        public BaseDictionaryExportIdentifier(string baseDictionaryID, List<int> links)
        {
            BaseDictionaryID = baseDictionaryID;
            Links = links;
        }

        public string BaseDictionaryID { get; set; }

        /// <summary>The extra parameters of the read (the table read: "TableName", its descriptions: "TableDescriptions").</summary>
        public SerializableDictionary<string, object> AdditionalParameters { get; set; } = new SerializableDictionary<string, object>();
    }
}
