using System;
using Allabex.Core.Data;
using Allabex.Core.Tree;
using Newtonsoft.Json;

namespace Allabex.Core.DomainObjects.Abstract
{
    /// <summary>
    /// An outcome that is a tree of items, such as the nodes of a navigation tree or the buttons of a
    /// toolbar.
    /// </summary>
    [Serializable]
    public class TreeOutcome<T> : IOutcome
    {
        /// <summary>
        /// The items; in JSON a list of nodes, each with its data and its children.
        /// </summary>
        [JsonConverter(typeof(TreeJsonConverter))]
        public ITree<T> Tree { get; set; }
    }
}
