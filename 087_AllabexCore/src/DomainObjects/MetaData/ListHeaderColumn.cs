using System;

namespace Allabex.Core.DomainObjects.MetaData
{
    /// <summary>
    /// A column of a list header: the field it shows and its caption.
    /// </summary>
    [Serializable]
    public class ListHeaderColumn
    {
        public string Field { get; set; }

        public string Title { get; set; }
    }
}
