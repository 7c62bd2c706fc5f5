using System;

namespace Allabex.Core.DomainObjects.Settings
{
    /// <summary>
    /// The saved state of a grid column: position, width, visibility and sorting.
    /// </summary>
    [Serializable]
    public class GridSettingsBandColumn
    {
        public string key;

        /// <summary>Caption of the column.</summary>
        public string header;

        /// <summary>The column is shown.</summary>
        public bool visibility;

        public int order;

        public int width;

        public bool hidden;

        public int sorting_order;

        public bool descending;
    }
}
