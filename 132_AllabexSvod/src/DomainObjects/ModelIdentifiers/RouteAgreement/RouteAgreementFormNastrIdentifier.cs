using System.Data;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.RouteAgreement
{
    /// <summary>
    /// The settings of one form of an approval route: the form, its row in the route, the route and
    /// the route's users as the route screen holds them.
    /// </summary>
    public class RouteAgreementFormNastrIdentifier : IOutcomeIdentifier
    {
        public int FormLink { get; set; }

        public int RouteAgreementFormLink { get; set; }

        public int RouteAgreementLink { get; set; }

        public DataTable RouteUsers { get; set; }
    }
}
