using System;
using Allabex.Core.Collections;

namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// The control schemas of a document form, by object code.
    /// </summary>
    [Serializable]
    public class ControlSchemasDictionary : SerializableDictionary<string, ControlSchema2>
    {
    }
}
