using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.User
{
    /// <summary>
    /// The form rights of the user the user screen (<see cref="OwnerIdentifier"/>) is opened for,
    /// within a budget and an organization; <see cref="OutcomeSchemaID"/> names the schema the rights
    /// are read with ("SELECT" for picking).
    /// </summary>
    public class UserFormRightsIdentifier : IOutcomeIdentifier
    {
        public UserIdentifier OwnerIdentifier { get; set; }

        public int? BudgetLink { get; set; }

        public int? OrganizationLink { get; set; }

        public string OutcomeSchemaID { get; set; }

        /// <summary>The user whose rights are copied (the owner's <see cref="UserIdentifier.CopyLink"/>).</summary>
        public int? CopyLink
        {
            get { return this.OwnerIdentifier == null ? null : this.OwnerIdentifier.CopyLink; }
        }
    }
}
