using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.User
{
    /// <summary>
    /// The rights of a user on one table of a form within a budget and an organization, opened from
    /// the user's form rights (<see cref="OwnerIdentifier"/>).
    /// </summary>
    public class UserFormTableRightsIdentifier : IOutcomeIdentifier
    {
        public int FormLink { get; set; }

        public int TableLink { get; set; }

        public int BudgetLink { get; set; }

        public int OrganizationLink { get; set; }

        public int UserLink { get; set; }

        public UserFormRightsIdentifier OwnerIdentifier { get; set; }
    }
}
