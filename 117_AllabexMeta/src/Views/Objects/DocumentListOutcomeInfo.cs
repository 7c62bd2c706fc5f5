using System;
using Allabex.Core.DomainObjects;

namespace Allabex.Meta.Views.Objects
{
    /// <summary>
    /// What a list of documents shows: the rows of the list (Outcome), the document's schema and settings,
    /// and how the list is shown (as a tree or not, with check boxes or not).
    /// </summary>
    public class DocumentListOutcomeInfo : DocumentOutcomeInfo
    {
        public new DocumentListOutcome Outcome
        {
            get { return (DocumentListOutcome)base.Outcome; }
            set { base.Outcome = value; }
        }

        /// <summary>The column of a row that holds the document's link (the settings' close code).</summary>
        public string CloseCode
        {
            get { return DocumentSettings != null ? DocumentSettings.CloseCode : null; }
        }

        /// <summary>The error of loading the list from the server; the list then holds local documents only.</summary>
        public Exception LoadServerListError { get; set; }

        /// <summary>The list may be shown as a tree.</summary>
        public bool TreeModeEnabled { get; set; }

        /// <summary>The list is shown as a tree now.</summary>
        public bool IsInTreeMode { get; set; }

        /// <summary>The tree of the list has no check boxes.</summary>
        public bool NoCheckboxes { get; set; }
    }
}
