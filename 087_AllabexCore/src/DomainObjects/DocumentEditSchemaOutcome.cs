using System;
using Allabex.Core.Data;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The form of an object's document: its controls by name.
    /// </summary>
    [Serializable]
    public class DocumentEditSchemaOutcome : DomainObject, IVerifiedDomainObject, IOutcome
    {
        /// <summary>
        /// When the form was read.
        /// </summary>
        public DateTime ModificationTime { get; set; }

        public string ObjectCode { get; set; }

        public ControlSchemasDictionary ControlSchemas { get; set; } = new ControlSchemasDictionary();

        /// <summary>
        /// The form has not changed since the time the caller gave, so the caller keeps its copy.
        /// </summary>
        public bool IsNotModified { get; set; }
    }
}
