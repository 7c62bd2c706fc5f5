namespace Allabex.Svod.Utils.Presenters
{
    /// <summary>
    /// Codes of the operations of the special (html) views of a report table (each is the name of the operation).
    /// </summary>
    public static class SpecialKsViewsOperationRelations
    {
        public const string LOAD_HTML_TEMPLATE = "LOAD_HTML_TEMPLATE";

        public const string ON_PREPARE_DATA = "ON_PREPARE_DATA";

        public const string PRINT_TABLE = "PRINT_TABLE";
    }
}
