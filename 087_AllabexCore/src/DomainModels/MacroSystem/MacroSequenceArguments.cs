namespace Allabex.Core.DomainModels.MacroSystem
{
    /// <summary>
    /// Arguments a macro sequence carries besides its functions' parameters; the member's name is the
    /// argument's key.
    /// </summary>
    public enum MacroSequenceArguments
    {
        /// <summary>The arguments of the dictionary the macro shows.</summary>
        DictionaryArguments
    }
}
