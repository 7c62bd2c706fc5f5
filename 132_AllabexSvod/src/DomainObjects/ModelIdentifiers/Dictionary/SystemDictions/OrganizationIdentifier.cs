using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions
{
    /// <summary>
    /// An organisation of the dictionary of organisations: its link (a new one copies
    /// <see cref="CopyLink"/>); <see cref="HideMessages"/> keeps the model from asking the user
    /// (many organisations in a row, a job with no user).
    /// </summary>
    public class OrganizationIdentifier : IOutcomeIdentifier
    {
        public int Link { get; set; }

        public int? CopyLink { get; set; }

        public bool HideMessages { get; set; }

        /// <summary>The request to edit the organisation's requisites it was opened with (none: null).</summary>
        public int? RequestLink { get; set; }

        /// <summary>The record of the register of budget-process participants the new organisation is made from (none: null).</summary>
        public int? LinkRUBP { get; set; }

        /// <summary>How the new organisation's code is made (with <see cref="LinkRUBP"/>).</summary>
        public Allabex.Svod.Utils.Enums.OrganizationCodeCreationType CodeType { get; set; }
    }
}
