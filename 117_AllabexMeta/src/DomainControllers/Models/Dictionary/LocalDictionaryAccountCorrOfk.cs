namespace Allabex.Meta.DomainControllers.Models.Dictionary
{
    /// <summary>
    /// Local dictionary of correspondent accounts (extended).
    /// </summary>
    public class LocalDictionaryAccountCorrOfk : Core.DomainModels.Dictionary.LocalDictionaryAccountCorrOfk
    {
    }
}
