using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The level isolation of a document: the document (object code and title), the level its days
    /// are isolated at now and the level they are to be isolated at.
    /// </summary>
    [Serializable]
    public class LevelIsolationSettingsIdentifier : IOutcomeIdentifier
    {
        public string ObjectCode { get; set; }

        public string Title { get; set; }

        public int LevelPrev { get; set; }

        public int LevelNew { get; set; }
    }
}
