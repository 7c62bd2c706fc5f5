using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A domain object a client keeps and checks for changes: when it was read, and whether it has
    /// changed since the time the client has.
    /// </summary>
    public interface IVerifiedDomainObject
    {
        bool IsNotModified { get; set; }

        DateTime ModificationTime { get; set; }
    }
}
