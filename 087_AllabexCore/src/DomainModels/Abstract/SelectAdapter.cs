namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// How the values picked for a relation are taken: the name of the set of values the pick fills
    /// (a list fills its own fields from a pick of the set it names).
    /// </summary>
    public class SelectAdapter
    {
        public string RequiredSetName { get; set; }
    }
}
