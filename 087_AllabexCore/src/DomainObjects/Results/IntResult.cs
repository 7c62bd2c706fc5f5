using System;

namespace Allabex.Core.DomainObjects.Results
{
    /// <summary>
    /// Result of a call that gives back a whole number.
    /// </summary>
    [Serializable]
    public class IntResult
    {
        public IntResult()
        {
        }

        public IntResult(int value)
        {
            Value = value;
        }

        public int Value { get; set; }
    }
}
