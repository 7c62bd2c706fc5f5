using System;
using Allabex.Core.Data.DataSchema;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A record of an object opened for editing: the tables of the document (named by the object's
    /// table aliases), the record's link and the id the web side keeps it under.
    /// </summary>
    [Serializable]
    public class DocumentEditOutcome : SchemableRelationalOutcome
    {
        /// <summary>
        /// Id the outcome is cached under; null when it is not cached.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Link of the record.
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// The user may not change the record (its form opens read-only).
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Only part of the record is open to the user.
        /// </summary>
        public bool PartiallyAvailable { get; set; }

        /// <summary>
        /// Why the record is read-only or partly available (shown on the form).
        /// </summary>
        public string AccessProtocol { get; set; }

        /// <summary>
        /// The user's access to the record as its loading gives it: 0 and 1 let the user change it, 2 and
        /// more do not.
        /// </summary>
        public int AccessFlag { get; set; }
    }
}
