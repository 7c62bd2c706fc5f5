using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifies the access of a user (or group) to the buttons of an object's toolbar: the user's
    /// link and name, the object's code and name.
    /// </summary>
    [Serializable]
    public class ToolbarAccessIdentifier : IOutcomeIdentifier
    {
        public int User { get; set; }

        public string Name { get; set; }

        public string ObjectCode { get; set; }

        public string ObjectName { get; set; }
    }
}
