/*
 * The filter, sort and page the system journal screen sends with its LoadPage event; most members
 * are typed as object, so a handler must cast them to whatever the view puts in.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.DomainModels;

namespace Allabex.Svod.Views.UI.SystemJournal
{
    /// <summary>
    /// Data of the view's system journal page load request.
    /// </summary>
    public class SystemJournalPageLoadEventArgs : EventArgs
    {
        public IOutcomeInfo OutcomeInfo { get; set; }

        public object Applications { get; set; }

        /// <summary>
        /// Dates never set stay DateTime.MinValue, not null.
        /// </summary>
        public DateTime BeginDate { get; set; }

        public string Description { get; set; }

        public DateTime EndDate { get; set; }

        public object Hosts { get; set; }

        public object ModesAndEvents { get; set; }

        public object Page { get; set; }

        public object Sort { get; set; }

        public object LinkLogUsers { get; set; }

        public List<int> JournalLinks { get; set; }

        public object Users { get; set; }
    }
}
