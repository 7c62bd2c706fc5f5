using System;
using Allabex.Core.Data;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The list of an object's documents: its columns (controls) by name.
    /// </summary>
    [Serializable]
    public class DocumentListSchemaOutcome : DomainObject, IVerifiedDomainObject, IOutcome
    {
        /// <summary>
        /// When the list was read.
        /// </summary>
        public DateTime ModificationTime { get; set; }

        public string ObjectCode { get; set; }

        public ControlSchemasDictionary ControlSchemas { get; set; } = new ControlSchemasDictionary();

        /// <summary>
        /// The list has not changed since the time the caller gave, so the caller keeps its copy.
        /// </summary>
        public bool IsNotModified { get; set; }
    }
}
