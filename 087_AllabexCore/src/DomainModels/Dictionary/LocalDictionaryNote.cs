namespace Allabex.Core.DomainModels.Dictionary
{
    /// <summary>
    /// Local dictionary of notes.
    /// </summary>
    public class LocalDictionaryNote : LocalDictionary
    {
        public override string Code => "NOTE";
    }
}
