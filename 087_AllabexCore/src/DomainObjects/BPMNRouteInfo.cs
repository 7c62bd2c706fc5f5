using System;
using System.Data;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Head of a business process route: its id, names and drawing scale, and the table of the
    /// states of the connections that the routes imported together share.
    /// </summary>
    [Serializable]
    public class BPMNRouteInfo
    {
        public string ID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Short name; null when the route has none.
        /// </summary>
        public string SName { get; set; }

        public double Scale { get; set; } = 1;

        public DataTable StructStateConnTable { get; set; }
    }
}
