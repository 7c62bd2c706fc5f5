using System.Threading;

namespace Allabex.Svod.Utils.Constants
{
    /// <summary>
    /// Constants of the Svod screens: column names of the dictionary tables and the temporary links of
    /// new rows.
    /// </summary>
    public static class SvodConstants
    {
        private static int s_lastFakeLink;

        /// <summary>The columns of the rows that refer to a dictionary (the attributes of the forms of a route).</summary>
        public static class DictionRowNames
        {
            public const string LINK_DICTION_ROW_NAME = "LINK_DICTION";

            public const string DICTION_COL_ORDER_ROW_NAME = "DICTION_COL_ORDER";

            public const string LINK_ROUTE_AGREEMENT_FORM_ROW_NAME = "LINK_ROUTE_AGREEMENT_FORM";
        }

        /// <summary>The list of the versions of the budget tree.</summary>
        public static class BudgetTreeVersionsList
        {
            /// <summary>Its columns.</summary>
            public static class FieldNames
            {
                public const string LINK_HISTORY = "LINK_HISTORY";

                public const string DATE = "DATE";
            }
        }

        public const string LINK_DICTION = "LINK_DICTION";

        public const string LINK_DICTION_ROW = "LINK_DICTION_ROW";

        public const string LINK_DICTION_CODE = "LINK_DICTION_CODE";

        /// <summary>The link of a version (of a hierarchy of the rows of a dictionary, of the budget tree).</summary>
        public const string LINK_HISTORY = "LINK_HISTORY";

        public const string CODE = "CODE";

        public const string NAME_SHORT = "NAME_SHORT";

        public const string PARENT = "PARENT";

        public const string CHILD = "CHILD";

        public const string DATE = "DATE";

        /// <summary>
        /// Code of the form of the register of spending obligations.
        /// </summary>
        public const string RRO = "RRO";

        /// <summary>
        /// A link for a row not saved yet: negative, so it never meets a link the database gave, and
        /// different on every call, so the new rows can refer to each other until they are saved.
        /// </summary>
        public static int GetFakeLink()
        {
            return Interlocked.Decrement(ref s_lastFakeLink);
        }
    }
}
