using System;
using System.Collections.Generic;
using Allabex.Core.Identifiers;

namespace Allabex.Meta.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The tree of ARMs: for editing the ARMs, or (user mode) for setting the ARM of a user (UserName),
    /// or of several users at once (multi-user mode, their links in CheckedLinks).
    /// </summary>
    [Serializable]
    public class ArmsIdentifier : IOutcomeIdentifier
    {
        public bool IsUserMode { get; set; }

        public bool IsMultiUserMode { get; set; }

        public List<int> CheckedLinks { get; set; }

        public string UserName { get; set; }
    }
}
