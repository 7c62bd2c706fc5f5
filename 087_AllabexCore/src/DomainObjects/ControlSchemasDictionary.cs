using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The controls of a document form by control name, in any case.
    /// </summary>
    [Serializable]
    public class ControlSchemasDictionary : Dictionary<string, ControlSchema2>
    {
        public ControlSchemasDictionary() : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }
}
