/*
 * Extends the database worker context with an optional input message link and adds it to the keys
 * the context reports for identification.
 */
using System.Collections.Generic;
using BytesRoad.Net.Ftp;
using Allabex.Core.DomainObjects;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
    public class InputMessageProcessingContext : DbWorkerContext
    {
        public int? InputMessageLink { get; }

        public InputMessageProcessingContext(string logStorePath, string dbConnectionStringName,
            int? inputMessageLink)
            : base(logStorePath, dbConnectionStringName)
        {
            InputMessageLink = inputMessageLink;
        }

        public override Dictionary<string, object> GetIdKeys()
        {
            var dictionary = base.GetIdKeys();
            // Dictionary.Add throws if the base keys already contain "InputMessageLink"; a null
            // link is added as a null value.
            dictionary.Add("InputMessageLink", InputMessageLink);
            return dictionary;
        }
    }
}
