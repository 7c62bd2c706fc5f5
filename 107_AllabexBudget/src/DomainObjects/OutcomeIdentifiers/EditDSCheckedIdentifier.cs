using System.Collections.Generic;
using System.Data;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// A document opened for editing with rows of a child table to tick: the rows of the parent
    /// document whose fields are copied into the matching child rows (found by the key fields), and
    /// the links of the child rows that are shown checked.
    /// </summary>
    public class EditDSCheckedIdentifier : DocumentEditIdentifier
    {
        /// <summary>
        /// Order of the child table in the document ("1", "2", ...).
        /// </summary>
        public string Order { get; set; }

        /// <summary>
        /// Links (key values) of the child rows to show checked; null leaves the form as loaded.
        /// </summary>
        public List<string> CheckedLinks { get; set; }

        /// <summary>
        /// Key column of the parent rows.
        /// </summary>
        public string ParentKeyField { get; set; }

        /// <summary>
        /// Key column of the child table (taken from the document's table aliases when the form loads).
        /// </summary>
        public string ChildKeyField { get; set; }

        /// <summary>
        /// Rows of the parent document whose fields are copied into the matching child rows.
        /// </summary>
        public DataRow[] ParentDataRows { get; set; }

        /// <summary>
        /// Columns of the child row that receive the values, pairwise with <see cref="SrcFields"/>.
        /// </summary>
        public string[] DestFields { get; set; }

        /// <summary>
        /// Columns of the parent row whose values are copied.
        /// </summary>
        public string[] SrcFields { get; set; }
    }
}
