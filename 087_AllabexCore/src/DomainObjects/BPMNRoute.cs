using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A business process route: its head, elements and connections.
    /// </summary>
    [Serializable]
    public class BPMNRoute
    {
        public BPMNRoute(BPMNRouteInfo routerInfo)
        {
            RouterInfo = routerInfo;
        }

        public BPMNRouteInfo RouterInfo { get; }

        public List<BPMNElement> Elements { get; } = new List<BPMNElement>();

        public List<BPMNConnection> Connections { get; } = new List<BPMNConnection>();
    }
}
