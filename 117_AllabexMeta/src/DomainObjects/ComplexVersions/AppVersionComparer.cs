using System;
using System.Collections.Generic;

namespace Allabex.Meta.DomainObjects.ComplexVersions
{
    /// <summary>
    /// Compares versions of a product complex written as numbers separated by dots, part by
    /// part ("1.10" &gt; "1.9"); a missing part counts as 0, so "1.2" equals "1.2.0".
    /// </summary>
    public class AppVersionComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            var left = (x ?? string.Empty).Split('.');
            var right = (y ?? string.Empty).Split('.');
            for (int i = 0; i < Math.Max(left.Length, right.Length); i++)
            {
                var result = Part(left, i).CompareTo(Part(right, i));
                if (result != 0)
                    return result;
            }
            return 0;
        }

        private static long Part(string[] parts, int index)
        {
            return index < parts.Length && parts[index].Trim().Length > 0 ? long.Parse(parts[index].Trim()) : 0;
        }
    }
}
