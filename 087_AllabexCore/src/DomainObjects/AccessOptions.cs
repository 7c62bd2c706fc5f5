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
        /// The rights stored inverted: the bits of every option's <see cref="Option.Inv"/>.
        /// </summary>
        public int InvMask
        {
            get
            {
                int mask = 0;
                foreach (Option option in Items)
                    mask |= option.Inv;
                return mask;
            }
        }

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
