namespace Allabex.Meta.DomainControllers.Models.Dictionary
{
    /// <summary>
    /// Local dictionary of banks.
    /// </summary>
    public class LocalDictionaryBank : Core.DomainModels.Dictionary.LocalDictionaryBank
    {
    }
}
