using System;

namespace Allabex.Core.DomainObjects.Results
{
    /// <summary>
    /// Result of a call that gives back a text.
    /// </summary>
    [Serializable]
    public class StringResult
    {
        public StringResult()
        {
        }

        public StringResult(string value)
        {
            Value = value;
        }

        public string Value { get; set; }
    }
}
