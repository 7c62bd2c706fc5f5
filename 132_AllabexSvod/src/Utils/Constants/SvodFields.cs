/*
 * Holds the column names of the route tables as compile-time constants, several with the same text
 * as those in FieldNames and SvodFieldNames, so the classes can reach the same DataRow column;
 * being const, each value is copied into the assemblies that use it, so changing one needs those
 * rebuilt.
 */
namespace Allabex.Svod.Utils.Constants
{
    /// <summary>
    /// Column names of the tables of an approval route (users, forms and their attributes, curators,
    /// the budget tree).
    /// </summary>
    public static class SvodFields
    {
        /// <summary>
        /// A constant's name is not its value: USER_LINK_FIELD holds "LINK_USER", so look up a
        /// column by the string.
        /// </summary>
        public const string USER_LINK_FIELD = "LINK_USER";

        public const string LOGIN_FIELD = "LOGIN";

        public const string ORGANIZATION_LINK_FIELD = "LINK_ORGANIZATION";

        public const string BUDGET_LINK_FIELD = "LINK_BUDGET";

        public const string FORM_LINK_FIELD = "LINK_FORM";

        public const string ATTRIBUTE_LINK_FIELD = "LINK_ATTRIBUTE";

        public const string ROUTE_AGREEMENT_LINK_FIELD = "LINK_ROUTE_AGREEMENT";

        public const string ROUTE_AGREEMENT_FORM_LINK_FIELD = "LINK_ROUTE_AGREEMENT_FORM";

        /// <summary>
        /// Curator users and curator groups each have a link column and a name column.
        /// </summary>
        public const string CURATOR_USER_LINK_FIELD = "LINK_CURATOR_USER";

        public const string CURATOR_USER_NAME_FIELD = "CURATOR_USER_NAME";

        public const string CURATOR_GROUP_LINK_FIELD = "LINK_CURATOR_GROUP";

        public const string CURATOR_GROUP_NAME_FIELD = "CURATOR_GROUP_NAME";

        public const string CODE_FIELD = "CODE";

        public const string NAME_FIELD = "NAME";

        public const string VALUE_FIELD = "VALUE";

        public const string IS_ROLE_COLUMN_NAME = "IS_ROLE";

        public const string ALL_CHECK_FIELD = "ALL_CHECK";

        /// <summary>
        /// The picked row stands for all forms.
        /// </summary>
        public const string ALL_FORM_COLUMN_NAME = "ALL_FORM";

        public const string CHECKED_COLUMN_NAME = "CHECKED";
    }
}
