/*
 * In reports whether a struct value equals any of the given values; 3.In(1, 3) is true.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection.Emit;

namespace Allabex.SMU.DomainObjects.Smev
{
    internal static class Entensions
    {
        public static bool In<T>(this T val, params T[] values) where T : struct
        {
            return values.Contains(val);
        }
    }
}
