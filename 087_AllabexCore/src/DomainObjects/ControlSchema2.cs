using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A control of a document form: what it shows (table and column of the document), how (the kind
    /// of control) and where (order), with the control's own attributes.
    /// </summary>
    [Serializable]
    public class ControlSchema2
    {
        public string Name { get; set; }

        public string ObjectCode { get; set; }

        public string TableName { get; set; }

        public string ColumnName { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// Kind of control on the web form (for example "gc_textbox").
        /// </summary>
        public string AspType { get; set; }

        /// <summary>
        /// Alias of the field the control shows; null when the control shows the column itself.
        /// </summary>
        public int? FieldAlias { get; set; }

        public int Orders { get; set; }

        /// <summary>
        /// Place (from 1, as text) or name of the document's table the control shows.
        /// </summary>
        public string TableOrder { get; set; }

        /// <summary>
        /// Column holding the link of the record a link field shows; null for other controls.
        /// </summary>
        public string KeyColumnName { get; set; }

        /// <summary>
        /// Object of the records a link field refers to; null for other controls.
        /// </summary>
        public string DictionaryCode { get; set; }

        public Dictionary<string, string> Attributes { get; set; } = new Dictionary<string, string>();
    }
}
