using System;

namespace Allabex.Core.DomainObjects.MetaData
{
    /// <summary>
    /// The header of a list: its title and its columns, in the order they are shown.
    /// </summary>
    [Serializable]
    public class ListHeader
    {
        public string Title { get; set; }

        public ListHeaderColumn[] Column { get; set; }
    }
}
