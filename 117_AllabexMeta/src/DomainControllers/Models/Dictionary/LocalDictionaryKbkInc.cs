namespace Allabex.Meta.DomainControllers.Models.Dictionary
{
    /// <summary>
    /// Local dictionary of budget classification codes of incomes.
    /// </summary>
    public class LocalDictionaryKbkInc : Core.DomainModels.Dictionary.LocalDictionaryKbkInc
    {
    }
}
