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
    }
}
