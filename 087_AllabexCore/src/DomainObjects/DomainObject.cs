using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Base of the objects of the domain layer that the adapters load and the clients keep.
    /// </summary>
    [Serializable]
    public class DomainObject
    {
    }
}
