namespace Allabex.Svod.Utils
{
    /// <summary>The columns of the table of a form's tables (their links, names and the dictionary of the side wall).</summary>
    public static class UidctFormTablesTableConstants
    {
        public const string LINK_TABLE_FIELD = "LINK_TABLE";

        public const string LINK_DICTION_SIDEWALL_FIELD = "LINK_DICTION_SIDEWALL";

        public const string NAME_FIELD = "NAME";
    }
}
