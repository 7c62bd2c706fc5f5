using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.RouteAgreement
{
    /// <summary>
    /// An approval route: its link (a new one, negative, copies <see cref="CopyLink"/> when given).
    /// </summary>
    public class RouteAgreementEditIdentifier : IOutcomeIdentifier
    {
        public int RouteAgreementLink { get; set; }

        public int? CopyLink { get; set; }

        /// <summary>The route is not stored yet (its link is negative).</summary>
        public bool IsNewOutcome => RouteAgreementLink < 0;
    }
}
