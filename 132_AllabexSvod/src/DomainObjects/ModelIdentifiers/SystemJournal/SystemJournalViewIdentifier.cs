using System;
using System.Collections.Generic;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.SystemJournal
{
    /// <summary>
    /// What the system journal screen is opened on: the kind of journal, the objects and saved forms,
    /// the users, the pairs of mode and event shown and the day the journal starts from.
    /// </summary>
    public class SystemJournalViewIdentifier : SavedFormsDictionaryIdentifier
    {
        /// <summary>The kind of journal.</summary>
        public SystemJournalType Mode { get; set; }

        /// <summary>The objects the journal is shown for (empty: all).</summary>
        public List<JournalLinks> Links { get; set; }

        /// <summary>The users the journal is shown for (null: all).</summary>
        public List<int> Users { get; set; }

        /// <summary>The pairs of mode and event shown (empty: all).</summary>
        public List<KeyValuePair<int, int>> ModesAndEvents { get; set; }

        /// <summary>The day the journal is shown from (null: not set).</summary>
        public DateTime? StartDate { get; set; }
    }
}
