using System;
using System.Data;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// A navigation item made from a row of data (a tree built over a grid's rows): the row it
    /// stands for.
    /// </summary>
    [Serializable]
    public class DataNavigationItem : NavigationItem
    {
        public DataRow DataRow { get; set; }
    }
}
