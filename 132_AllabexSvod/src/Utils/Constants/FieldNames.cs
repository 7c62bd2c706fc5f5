namespace Allabex.Svod.Utils.Constants
{
    /// <summary>
    /// Column names of the tables of forms, export formats and the budget tree the Svod screens read and fill.
    /// </summary>
    public static class FieldNames
    {
        public const string BEGIN_DATE = "BEGIN_DATE";

        public const string CODE = "CODE";

        public const string DATE = "DATE";

        public const string EXPORT_FORMAT = "EXPORT_FORMAT";

        public const string EXPORT_FORMAT_STR = "EXPORT_FORMAT_STR";

        public const string IS_DISABLE = "IS_DISABLE";

        public const string IS_EXPORT = "IS_EXPORT";

        public const string LINK_BUDGET = "LINK_BUDGET";

        public const string LINK_EXCHANGE_FORMAT = "LINK_EXCHANGE_FORMAT";

        public const string LINK_FORM = "LINK_FORM";

        public const string LINK_HISTORY = "LINK_HISTORY";

        public const string LINK_ORGANIZATION = "LINK_ORGANIZATION";

        public const string NOTE = "NOTE";

        public const string TYPE_ENGINE = "TYPE_ENGINE";

        public const string TYPE_FORMAT = "TYPE_FORMAT";

        public const string TYPE_OBJECT = "TYPE_OBJECT";
    }
}
