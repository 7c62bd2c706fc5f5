namespace Allabex.Svod.Utils.Constants
{
    /// <summary>
    /// Column names of the Svod tables, grouped by table (the report forms dictionary, the saved forms,
    /// the field labels), as the lists of forms and saved forms read them from their rows.
    /// </summary>
    public static class SvodFieldNames
    {
        /// <summary>Columns of the report forms dictionary.</summary>
        public static class T90DICREPORTFORMS
        {
            public const string LINK_FORM = "LINK_FORM";

            public const string CODE = "CODE";

            public const string PERIOD_TYPE = "PERIOD_TYPE";

            public const string BEGIN_DATE = "BEGIN_DATE";

            public const string LIQUIDATION = "LIQUIDATION";
        }

        /// <summary>Columns of the saved forms.</summary>
        public static class T10MAINSAVEDFORMS
        {
            public const string LINK_FORM = "LINK_FORM";

            public const string LINK_BUDGET = "LINK_BUDGET";

            public const string LINK_ORGANIZATION = "LINK_ORGANIZATION";
        }

        /// <summary>Columns of the field labels.</summary>
        public static class T13SPRFIELDLABELS
        {
            public const string LABEL = "LABEL";
        }
    }
}
