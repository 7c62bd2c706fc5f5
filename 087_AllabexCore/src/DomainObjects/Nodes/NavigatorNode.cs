using System;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// A navigation item of the navigator, main menu or toolbars.
    /// </summary>
    [Serializable]
    public class NavigatorNode : NavigationItem
    {
    }
}
