namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// An item (module) of a product complex; <see cref="Id"/> is its bit in a complex mask.
    /// </summary>
    public class ComplexItem
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
