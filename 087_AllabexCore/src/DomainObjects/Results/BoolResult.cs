using System;

namespace Allabex.Core.DomainObjects.Results
{
    /// <summary>
    /// Result of a call that gives back a yes or no.
    /// </summary>
    [Serializable]
    public class BoolResult
    {
        public BoolResult()
        {
        }

        public BoolResult(bool value)
        {
            Value = value;
        }

        public bool Value { get; set; }
    }
}
