using Allabex.Meta.Views.Objects;

namespace Allabex.Budget.Views.Objects
{
    /// <summary>
    /// The images of primary documents (outcome with the list, alias table cAlias with excl_doc) and the
    /// user's rights on their buttons; a limited mode offers no button that changes a document.
    /// </summary>
    public class PrimaryImageOutcomeInfo : DocumentEditOutcomeInfo
    {
        public bool LimitedMode { get; set; }

        /// <summary>The user may refuse documents (gate DO_FAILED).</summary>
        public bool ButtonFailedAccess { get; set; }

        /// <summary>The user may see the refused documents (gate VIEW_FAILED).</summary>
        public bool ButtonViewFailedAccess { get; set; }

        /// <summary>The user may return documents to draft (gate BACK2DRAFT).</summary>
        public bool ButtonDraftAccess { get; set; }

        /// <summary>The user may accept documents (gate ACCEPT).</summary>
        public bool ButtonAcceptAccess { get; set; }
    }
}
