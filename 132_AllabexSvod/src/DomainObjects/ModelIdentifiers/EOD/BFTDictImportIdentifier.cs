using System.Net;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD
{
    /// <summary>
    /// An import from the BFT service: its address, how many times and how often the readiness of
    /// a dictionary is checked, and the proxy server to reach it through (null: none).
    /// </summary>
    public class BFTDictImportIdentifier : IOutcomeIdentifier
    {
        public string ServiceUrl { get; set; }

        public int DictCheckCount { get; set; }

        public int DictCheckInterval { get; set; }

        public WebProxy Proxy { get; set; }
    }
}
