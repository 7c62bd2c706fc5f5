using System;
using Allabex.Core.Collections;
using Allabex.Core.Data;

namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// Schema of a document's edit form: its code and title and the schemas of its controls, by object code.
    /// </summary>
    [Serializable]
    public class DocumentSchemaOutcome2 : IOutcome
    {
        public DocumentSchemaOutcome2()
        {
            ControlSchemas = new ControlSchemasDictionary();
        }

        public string ObjectCode { get; set; }

        public string Title { get; set; }

        public ControlSchemasDictionary ControlSchemas { get; set; }
    }
}
