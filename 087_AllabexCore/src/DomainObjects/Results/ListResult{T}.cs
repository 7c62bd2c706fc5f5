using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.Results
{
    /// <summary>
    /// A result that is a list of items.
    /// </summary>
    [Serializable]
    public class ListResult<T> : Result<List<T>>
    {
        public ListResult()
        {
        }

        public ListResult(List<T> items) : base(items)
        {
        }
    }
}
