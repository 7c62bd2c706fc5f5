using System;
using Allabex.Core.Data;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Settings of an object: its title, the tables of its document, its close codes and the database
    /// procedures that load its records (the list, and one record for editing).
    /// </summary>
    [Serializable]
    public class DocumentSettingsOutcome : DomainObject, IVerifiedDomainObject, IOutcome
    {
        /// <summary>
        /// The settings have not changed since the time the caller has.
        /// </summary>
        public bool IsNotModified { get; set; }

        /// <summary>
        /// When the settings were read.
        /// </summary>
        public DateTime ModificationTime { get; set; }

        /// <summary>
        /// Further properties of the object by code (e.g. "USE_SEARCH_FILTER").
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> Properties { get; set; } = new System.Collections.Generic.Dictionary<string, string>();

        public string ObjectCode { get; set; }

        public string Title { get; set; }

        /// <summary>Help topic shown for the document's form (F1).</summary>
        public string HelpTopic { get; set; }

        public ObjectAliases ObjectAliases { get; set; }

        /// <summary>
        /// Column with the close code of a record, and the column that tells records with the same
        /// code apart.
        /// </summary>
        public string CloseCode { get; set; }

        /// <summary>Attributes of the document's grids and columns (the layout of its lists).</summary>
        public Allabex.Core.Collections.SerializableDictionary<string, string> DocumentAttributes { get; set; }

        public string CloseCodeUnique { get; set; }

        /// <summary>Column with the code a record is opened (looked up) by.</summary>
        public string OpenCode { get; set; }

        /// <summary>
        /// Procedure that returns the records of the object's list.
        /// </summary>
        public string ListProcedure { get; set; }

        /// <summary>
        /// Procedure that returns the tables of one record, in the order of <see cref="ObjectAliases"/>.
        /// </summary>
        public string EditProcedure { get; set; }

        /// <summary>
        /// Method run when a record of the object is opened for editing (the edit form's counterpart of the
        /// property OBJECT_INIT_METHOD of its list); null when none.
        /// </summary>
        public string ObjectInitEditMethod { get; set; }

        /// <summary>
        /// When the settings were last changed in the database.
        /// </summary>
        public DateTime? ModifyTime { get; set; }
    }
}
