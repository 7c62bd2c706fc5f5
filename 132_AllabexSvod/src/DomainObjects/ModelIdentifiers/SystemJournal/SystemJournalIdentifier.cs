using System;
using System.Collections.Generic;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.SystemJournal
{
    /// <summary>
    /// A page of the system journal: the kind of journal, the users, objects, applications, hosts,
    /// modes and events filtered on, the period, the description searched for, the page and its sort.
    /// </summary>
    public class SystemJournalIdentifier : IOutcomeIdentifier
    {
        public SystemJournalType SystemJournalType { get; set; }

        public object Applications { get; set; }

        public DateTime BeginDate { get; set; }

        public DateTime EndDate { get; set; }

        public string Description { get; set; }

        public object Hosts { get; set; }

        public object ModesAndEvents { get; set; }

        public object Page { get; set; }

        public object Sort { get; set; }

        public object LinkLogUsers { get; set; }

        public List<int> Links { get; set; }

        public object Users { get; set; }

        /// <summary>
        /// Completes this page request with what the journal was opened with: the kind of journal is
        /// the base identifier's, and every filter this request leaves empty is taken from the base.
        /// </summary>
        public SystemJournalIdentifier MergeWithBaseIdentifier(SystemJournalIdentifier baseIdentifier)
        {
            if (baseIdentifier == null)
                return this;
            this.SystemJournalType = baseIdentifier.SystemJournalType;
            this.Applications = this.Applications ?? baseIdentifier.Applications;
            this.Hosts = this.Hosts ?? baseIdentifier.Hosts;
            this.ModesAndEvents = this.ModesAndEvents ?? baseIdentifier.ModesAndEvents;
            this.Page = this.Page ?? baseIdentifier.Page;
            this.Sort = this.Sort ?? baseIdentifier.Sort;
            this.LinkLogUsers = this.LinkLogUsers ?? baseIdentifier.LinkLogUsers;
            this.Links = this.Links ?? baseIdentifier.Links;
            this.Users = this.Users ?? baseIdentifier.Users;
            this.Description = this.Description ?? baseIdentifier.Description;
            if (this.BeginDate == default(DateTime))
                this.BeginDate = baseIdentifier.BeginDate;
            if (this.EndDate == default(DateTime))
                this.EndDate = baseIdentifier.EndDate;
            return this;
        }
    }
}
