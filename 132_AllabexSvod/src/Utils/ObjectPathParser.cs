using System.Collections.Generic;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.Utils
{
    /// <summary>
    /// Splits a protocol message that names the objects it is about (by their path) into its messages.
    /// </summary>
    public static class ObjectPathParser
    {
        public static IEnumerable<Err> Parse(string message)
        {
            throw new System.NotSupportedException("The object path form of protocol messages is shown in no part");
        }
    }
}
