using System;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// A navigation item of the navigator, main menu or toolbars.
    /// </summary>
    [Serializable]
    public class NavigatorNode : NavigationItem
    {
        /// <summary>Variant of the link the node opens.</summary>
        public string Link_Var { get; set; }

        /// <summary>Code of the gate (action) the node runs.</summary>
        public string GateCode { get; set; }

        /// <summary>Data source the node comes from.</summary>
        public Allabex.Core.Data.DataSource DataSource { get; set; }
    }
}
