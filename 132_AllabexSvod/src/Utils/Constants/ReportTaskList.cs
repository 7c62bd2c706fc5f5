namespace Allabex.Svod.Utils.Constants
{
    /// <summary>
    /// Names the report list passes between its dictionaries and selection windows: the names of the
    /// selecting events it opens and the keys of the values the selections return.
    /// </summary>
    public static class ReportTaskList
    {
        /// <summary>Names of the selecting events of the report list.</summary>
        public static class EventSelectingNames
        {
            public const string COPY_REPORTS = "COPY_REPORTS";
        }

        /// <summary>Keys of the values of a selected row of the report list's dictionaries.</summary>
        public static class CollectionDictionaryListKeys
        {
            public const string BUSINESS_PERIOD = "BUSINESS_PERIOD";

            public const string LINK_BUDGET = "LINK_BUDGET";

            public const string LINK_ORGANIZATION = "LINK_ORGANIZATION";

            public const string DEL_REPORTS = "DEL_REPORTS";

            public const string SHOW_PROTOCOL = "SHOW_PROTOCOL";
        }
    }
}
