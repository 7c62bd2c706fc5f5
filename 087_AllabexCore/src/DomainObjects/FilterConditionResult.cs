using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The condition of a search as text, a line per condition.
    /// </summary>
    [Serializable]
    public class FilterConditionResult
    {
        public List<string> StrList { get; set; } = new List<string>();
    }
}
