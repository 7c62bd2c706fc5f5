namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The relation of the form (group) picker and the columns of the rows it returns.
    /// </summary>
    public static class DictionaryFormGroupIdentifierConstants
    {
        public const string CONTEXT_KEY = "DICTIONARY_FORM_GROUP";
        public const string COLUMN_NAME_PRIMARY_KEY_VALUE = "LINK_FORM";
        public const string COLUMN_NAME_CODE = "CODE";
        public const string COLUMN_NAME_NAME = "NAME";
    }
}
