namespace Allabex.Meta.DomainControllers.Models.Dictionary
{
    /// <summary>
    /// Local dictionary of notes.
    /// </summary>
    public class LocalDictionaryNote : Core.DomainModels.Dictionary.LocalDictionaryNote
    {
    }
}
