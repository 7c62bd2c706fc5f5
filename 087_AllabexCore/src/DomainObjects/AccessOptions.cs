using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The rights that can be given on objects: one option per right, each a bit of the access mask.
    /// </summary>
    [Serializable]
    public class AccessOptions
    {
        public AccessOptions()
        {
            Items = new List<Option>();
        }

        /// <summary>The rights, in the order they are shown.</summary>
        public List<Option> Items { get; set; }

        /// <summary>
        /// One right: its name, its bit in the access mask, and the bit that is stored inverted
        /// (a cleared stored bit grants the right).
        /// </summary>
        [Serializable]
        public class Option
        {
            public string Name { get; set; }

            public int Value { get; set; }

            public int Inv { get; set; }
        }
    }
}
