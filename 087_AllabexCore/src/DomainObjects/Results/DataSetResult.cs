using System;
using System.Data;

namespace Allabex.Core.DomainObjects.Results
{
    /// <summary>
    /// Result of a call that gives back tables.
    /// </summary>
    [Serializable]
    public class DataSetResult
    {
        public DataSetResult()
        {
        }

        public DataSetResult(DataSet value)
        {
            Value = value;
        }

        public DataSet Value { get; set; }
    }
}
