using System;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Meta.DomainObjects.Items
{
    /// <summary>
    /// A node of an automat's tree, made from its row: the object (data field) the node stands for; an
    /// empty or negative one marks a text expression the user added.
    /// </summary>
    [Serializable]
    public class AutomatTreeItem : DataNavigationItem
    {
        public string Object { get; set; }
    }
}
