namespace Allabex.Core.DomainModels.Dictionary
{
    /// <summary>
    /// Local dictionary of banks.
    /// </summary>
    public class LocalDictionaryBank : LocalDictionary
    {
        public override string Code => "BANK";
    }
}
