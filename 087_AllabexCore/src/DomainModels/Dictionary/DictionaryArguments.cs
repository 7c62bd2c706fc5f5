namespace Allabex.Core.DomainModels.Dictionary
{
    /// <summary>
    /// The arguments of a macro that shows a dictionary; the macro keeps one instance among its
    /// arguments for the steps to fill.
    /// </summary>
    public class DictionaryArguments
    {
    }
}
