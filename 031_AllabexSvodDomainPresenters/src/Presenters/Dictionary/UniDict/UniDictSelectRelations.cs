namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict
{
    /// <summary>
    /// The selections (RelationID) that open the universal dictionaries.
    /// </summary>
    public static class UniDictSelectRelations
    {
        /// <summary>A pick of items of a universal dictionary.</summary>
        public const string UNIDICT_SELECT = "UNIDICT_SELECT";
    }
}
