using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// An exchange of credits with a consumer: the mode ("import") and the script it sends to the
    /// server.
    /// </summary>
    [Serializable]
    public class CreditsExchangeIdentifier : IOutcomeIdentifier
    {
        public CreditsExchangeIdentifier(string mode, string query)
        {
            Mode = mode;
            Query = query;
        }

        public string Mode { get; private set; }

        public string Query { get; private set; }
    }
}
