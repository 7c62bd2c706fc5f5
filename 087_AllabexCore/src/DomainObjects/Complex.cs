using System.Collections.Generic;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A product complex and its items (modules).
    /// </summary>
    public class Complex
    {
        public Complex()
        {
            Items = new List<ComplexItem>();
        }

        public string Name { get; set; }

        public IList<ComplexItem> Items { get; private set; }

        /// <summary>
        /// The items to work with as a mask (one bit per item id): the ones the user chose and asked to
        /// remember, else all items of the complex.
        /// </summary>
        public long Mask { get; set; }

        /// <summary>
        /// Whether <see cref="Mask"/> is the user's remembered choice.
        /// </summary>
        public bool RememberSelection { get; set; }
    }
}
