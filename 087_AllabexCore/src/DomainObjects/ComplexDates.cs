using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The dates of the last updates of the items (modules) of a complex a session connected with, by
    /// item id (<see cref="ComplexItem.Id"/>).
    /// </summary>
    public class ComplexDates
    {
        public IDictionary<int, DateTime> ItemUpdates { get; } = new Dictionary<int, DateTime>();
    }
}
