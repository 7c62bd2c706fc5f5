using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The result of setting analytic signs of documents: 0 when set, with the count of the documents
    /// whose signs changed and a message for the user.
    /// </summary>
    [Serializable]
    public class AnalyticSignsResult
    {
        public int Result { get; set; }

        public int Count { get; set; }

        public string Message { get; set; }
    }
}
