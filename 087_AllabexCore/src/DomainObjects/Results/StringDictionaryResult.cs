using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.Results
{
    /// <summary>
    /// Result of a call that gives back texts by key.
    /// </summary>
    [Serializable]
    public class StringDictionaryResult
    {
        public StringDictionaryResult()
        {
        }

        public StringDictionaryResult(Dictionary<string, string> value)
        {
            Value = value;
        }

        public Dictionary<string, string> Value { get; set; }
    }
}
