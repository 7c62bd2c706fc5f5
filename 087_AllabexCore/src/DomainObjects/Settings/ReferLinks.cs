using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// Links (of dictionary items) chosen for an object setting.
    /// </summary>
    [Serializable]
    public class ReferLinks : List<string>
    {
        public ReferLinks()
        {
        }

        public ReferLinks(IEnumerable<string> links) : base(links)
        {
        }
    }
}
