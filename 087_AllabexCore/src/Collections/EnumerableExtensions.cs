using System;
using System.Collections.Generic;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// Helpers of sequences in the form of the list's own members.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The first item that matches; the default value (null) when none does.
        /// </summary>
        public static T Find<T>(this IEnumerable<T> source, Predicate<T> match)
        {
            foreach (var item in source)
            {
                if (match(item))
                {
                    return item;
                }
            }
            return default;
        }
    }
}
