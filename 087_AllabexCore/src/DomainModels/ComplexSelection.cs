using Allabex.Core.DomainObjects;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// A complex and the items of it chosen so far (one bit per item id).
    /// </summary>
    public class ComplexSelection
    {
        public ComplexSelection()
        {
        }

        public ComplexSelection(Complex complex, long mask)
        {
            Complex = complex;
            Mask = mask;
        }

        public Complex Complex { get; set; }

        public long Mask { get; set; }
    }
}
