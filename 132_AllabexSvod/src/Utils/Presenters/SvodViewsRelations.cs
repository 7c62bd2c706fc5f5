namespace Allabex.Svod.Utils.Presenters
{
    /// <summary>
    /// Relation IDs of the Svod dictionaries a report table opens (each is the name of the relation).
    /// </summary>
    public static class SvodViewsRelations
    {
        public const string DICTIONARY_RRO_FED_NPA = "DICTIONARY_RRO_FED_NPA";

        public const string DICTIONARY_RRO_MO_NPA = "DICTIONARY_RRO_MO_NPA";

        public const string DICTIONARY_RRO_SUB_NPA = "DICTIONARY_RRO_SUB_NPA";

        public const string HTML_REPORT_SELECT_TEMPLATE = "HTML_REPORT_SELECT_TEMPLATE";

        public const string SIDEWALL_GROUP = "SIDEWALL_GROUP";
    }
}
