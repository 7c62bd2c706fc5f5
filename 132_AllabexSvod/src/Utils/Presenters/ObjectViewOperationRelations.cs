namespace Allabex.Svod.Utils.Presenters
{
    /// <summary>
    /// Codes of the group operations on the cells of a report table (each is the name of the operation).
    /// </summary>
    public static class ObjectViewOperationRelations
    {
        public const string GROUP_BY_CODE_PART = "GROUP_BY_CODE_PART";

        public const string MULTIPLY = "MULTIPLY";

        public const string ROUND_TO_FLOAT = "ROUND_TO_FLOAT";

        public const string ROUND_TO_INT = "ROUND_TO_INT";

        public const string SET_TO_ZERO = "SET_TO_ZERO";

        public const string SHARE = "SHARE";

        public const string SMETA_DETALIZE = "SMETA_DETALIZE";
    }
}
