using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.BPMS
{
    /// <summary>
    /// The tasks of business processes whose executors are changed: their values (object and link each) and their
    /// states' values.
    /// </summary>
    [Serializable]
    public class BPMSGuids
    {
        public List<string[]> Values { get; set; }

        public List<string[]> ValuesStatus { get; set; }
    }
}
