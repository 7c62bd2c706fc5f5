namespace Allabex.Core.DomainModels.Dictionary
{
    /// <summary>
    /// Local dictionary of budget classification codes (KBK) of incomes.
    /// </summary>
    public class LocalDictionaryKbkInc : LocalDictionary
    {
        public override string Code => "KBK_INC";
    }
}
