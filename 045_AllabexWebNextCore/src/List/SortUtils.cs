using System;
using System.Linq;

namespace Allabex.WebNext.Core.List
{
    public static class SortUtils
    {
        /// <summary>
        /// Converts request sorters into (property, ascending) pairs; a null array gives null.
        /// </summary>
        public static Tuple<string, bool>[] ConvertRequestSortersToCacheSorters(DocumentListSorter[] sorters)
        {
            return sorters?.Select(sorter => sorter.ToCacheSorter()).ToArray();
        }

        private static Tuple<string, bool> ToCacheSorter(this DocumentListSorter sorter)
        {
            // Only the exact, case-sensitive "DESC" means descending, so "desc", "ASC" or null all
            // produce ascending (true).
            return new Tuple<string, bool>(sorter.property, !string.Equals(sorter.direction, "DESC"));
        }
    }
}
